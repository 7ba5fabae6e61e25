/*
 * Shows the end-of-game scoreboard and a three-option Replay, Menu or Exit prompt. Initialize must
 * run before Draw: it builds each player's total and sorts players by it. Update moves a selection
 * pointer that wraps around with left and right input from any of four gamepads or the keyboard.
 * Confirming the choice switches the state manager to play or menu, or exits the game. Draw reads
 * the sorted arrays and the pointer to lay out the table and highlight the chosen option.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tetrangle
{
    class GameOverState : GameState
    {
        Rectangle viewportRect;
        /// <summary>
        /// The viewport with ProgressRegion._MAX_WIDTH taken off its right side; it is used only to
        /// centre the "SCORES" heading.
        /// </summary>
        Rectangle gameArea;

        SpriteFont m_font;

        /// <summary>
        /// Index of the highlighted option, kept in 0..m_maxButtons-1: 0 is Replay, 1 is Menu and 2
        /// is Exit.
        /// </summary>
        int m_Pointer;
        int m_maxButtons;

        /// <summary>
        /// Sorted together with m_Index, so m_Scores[i] is the total of player m_Index[i]; both
        /// stay null until Initialize runs.
        /// </summary>
        int[] m_Scores;
        int[] m_Index;
        /// <summary>
        /// Both m_Names and m_Colours are indexed by the original player number, so at most four
        /// players can be shown.
        /// </summary>
        string[] m_Names;
        Color[] m_Colours;

        public GameOverState(Game game)
            : base(game)
        {
            this.m_maxButtons = 3;
            this.m_Pointer = 0;

            this.viewportRect = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            this.gameArea = new Rectangle(viewportRect.X, viewportRect.Y, viewportRect.Width - ProgressRegion._MAX_WIDTH, viewportRect.Height);

            this.m_font = TextureManager.m_LargeFont;

            this.m_Names = new string[] { "Red", "Green", "Blue", "Violet" };
            this.m_Colours = new Color[] { Color.Red, Color.LightGreen, Color.Blue, Color.Violet };
         
        }

        /// <summary>
        /// Rebuilds the totals each time the state is entered, so scores from a previous round are
        /// not kept.
        /// </summary>
        public override void Initialize()
        {
            m_Index = new int[GameInfo.NumberOfPlayers];
            m_Scores = new int[GameInfo.NumberOfPlayers];

            for (int i = 0; i < m_Index.Length; i++)
            {
                m_Index[i] = i;
                // A row's total is the block score plus the bonus score; m_Index starts as the
                // identity mapping before sorting.
                m_Scores[i] = GameInfo.GetScore(i) + GameInfo.GetBonusScore(i);
            }

            m_Names = new string[] { "Red", "Green", "Blue", "Violet" };
            

            // sort
            Sort();

        }

        public override void ShutDown()
        {

        }

        /// <summary>
        /// Bubble sort into descending order by total, swapping m_Index in step so each total keeps
        /// its player. It repeats full passes until a pass makes no swap. Example: totals [10, 30,
        /// 20] with indexes [0, 1, 2] become [30, 10, 20] then [30, 20, 10], giving indexes [1, 2,
        /// 0].
        /// </summary>
        protected void Sort()
        {
            bool haschange = true;

            while (haschange)
            {
                haschange = false;

                int tempvalue;

                for (int i = 1; i < m_Scores.Length; i++)
                {
                    // Only a strictly greater score swaps, so tied players keep their original
                    // order, with the lower player number first.
                    if (m_Scores[i] > m_Scores[i - 1])
                    {
                        tempvalue = m_Scores[i];
                        m_Scores[i] = m_Scores[i - 1];
                        m_Scores[i - 1] = tempvalue;

                        tempvalue = m_Index[i];
                        m_Index[i] = m_Index[i - 1];
                        m_Index[i - 1] = tempvalue;

                        haschange = true;
                    }
                }
            }

        }

        /// <summary>
        /// A press on any of the four gamepads or on the keyboard drives the one shared pointer.
        /// </summary>
        public override void Update(float delta)
        {

            if (InputManager.IsPressed(PlayerIndex.One, Buttons.LeftThumbstickRight)
                || InputManager.IsPressed(PlayerIndex.Two, Buttons.LeftThumbstickRight)
                || InputManager.IsPressed(PlayerIndex.Three, Buttons.LeftThumbstickRight)
                || InputManager.IsPressed(PlayerIndex.Four, Buttons.LeftThumbstickRight)
                || InputManager.IsPressed(PlayerIndex.One, Buttons.DPadRight)
                || InputManager.IsPressed(PlayerIndex.Two, Buttons.DPadRight)
                || InputManager.IsPressed(PlayerIndex.Three, Buttons.DPadRight)
                || InputManager.IsPressed(PlayerIndex.Four, Buttons.DPadRight)
                || InputManager.IsPressed(Keys.Right))
            {
                m_Pointer++;

                // Moving right from Exit wraps back to Replay.
                if (m_Pointer >= m_maxButtons)
                {
                    m_Pointer = 0;
                }
            }

            if (InputManager.IsPressed(PlayerIndex.One, Buttons.LeftThumbstickLeft)
                || InputManager.IsPressed(PlayerIndex.Two, Buttons.LeftThumbstickLeft)
                || InputManager.IsPressed(PlayerIndex.Three, Buttons.LeftThumbstickLeft)
                || InputManager.IsPressed(PlayerIndex.Four, Buttons.LeftThumbstickLeft)
                || InputManager.IsPressed(PlayerIndex.One, Buttons.DPadLeft)
                || InputManager.IsPressed(PlayerIndex.Two, Buttons.DPadLeft)
                || InputManager.IsPressed(PlayerIndex.Three, Buttons.DPadLeft)
                || InputManager.IsPressed(PlayerIndex.Four, Buttons.DPadLeft)
                || InputManager.IsPressed(Keys.Left))
            {
                m_Pointer--;

                // Moving left from Replay wraps to Exit, which is m_maxButtons - 1 = 2.
                if (m_Pointer < 0)
                {
                    m_Pointer = m_maxButtons - 1;
                }
            }

            if (InputManager.IsPressed(PlayerIndex.One, Buttons.A)
                || InputManager.IsPressed(PlayerIndex.Two, Buttons.A)
                || InputManager.IsPressed(PlayerIndex.Three, Buttons.A)
                || InputManager.IsPressed(PlayerIndex.Four, Buttons.A)
                || InputManager.IsPressed(Keys.Enter))
            {
                if (m_Pointer == 0)
                {
                    // Game data is reset before the play state is entered, and that state is then
                    // initialized explicitly so it starts a fresh round.
                    GameInfo.ResetGame();

                    manager.ChangeState(GameStates.Play);
                    manager.GetState(GameStates.Play).Initialize();
                }
                else if (m_Pointer == 1)
                {
                    // Going to the menu also empties the active controller list, so players must
                    // join again there.
                    manager.ChangeState(GameStates.Menu);
                    GameInfo.ActiveControllers.Clear();
                }
                else if (m_Pointer == 2)
                {
                    game.Exit();
                }
            }

        }

        /// <summary>
        /// The score table has four columns 250 pixels apart, at x = 200, 450, 700 and 950. The
        /// header row is at y = 140, and player rows start at y = 240 with 80 pixels between them.
        /// </summary>
        public override void Draw(float delta)
        {
            Vector2 strPos = new Vector2(200, 140);
            Vector2 left = strPos;
            int inbetweenX = 250;
            int inbetweenX2 = inbetweenX * 2;
            int inbetweenX3 = inbetweenX * 3;

            spriteBatch.Begin();

            spriteBatch.DrawString(TextureManager.m_LargeFont, "SCORES", new Vector2(gameArea.X + gameArea.Width / 2 + 95, gameArea.Y + 50), Color.White);

            spriteBatch.DrawString(m_font, "Player", left, Color.White);
            spriteBatch.DrawString(m_font, "Blocks", new Vector2(left.X + inbetweenX, left.Y), Color.White);
            spriteBatch.DrawString(m_font, "Bonus", new Vector2(left.X + inbetweenX2, left.Y), Color.White);
            spriteBatch.DrawString(m_font, "Total", new Vector2(left.X + inbetweenX3, left.Y), Color.White);
            left.Y += 100;

            // Rows follow the sorted order, and each row's colour comes from that player's
            // original number.
            for (int i = 0; i < m_Index.Length; i++)
            {
                spriteBatch.DrawString(m_font, m_Names[m_Index[i]], left, m_Colours[m_Index[i]]);
                // Blocks and Bonus are read again from GameInfo by player number, while Total
                // comes from the sorted m_Scores at row i.
                spriteBatch.DrawString(m_font, GameInfo.GetScore(m_Index[i]).ToString(), new Vector2(left.X + inbetweenX, left.Y), m_Colours[m_Index[i]]);
                spriteBatch.DrawString(m_font, GameInfo.GetBonusScore(m_Index[i]).ToString(), new Vector2(left.X + inbetweenX2, left.Y), m_Colours[m_Index[i]]);
                spriteBatch.DrawString(m_font, m_Scores[i].ToString(), new Vector2(left.X + inbetweenX3, left.Y), m_Colours[m_Index[i]]);
                left.Y += 80;
            }

            // The options sit on y = 580 at x = 300, 600 and 900. The arrow is drawn 105 pixels
            // left of the selected label, 7 pixels lower and at 0.75 scale.
            Vector2 optionPos = new Vector2(0, 580);
            float opPointLeft = 300;
            float opPointMiddle = 600;
            float opPointRight = 900;
            float opArrowPre = opPointLeft - 105;
            float arrowY = 7;
            float arrowScale = 0.75f;

            // The selected label is drawn red and the other two white; any pointer value other
            // than 0 or 1 highlights Exit.
            if (m_Pointer == 0)
            {
                spriteBatch.Draw(TextureManager.m_MenuArrow, new Vector2(opArrowPre, optionPos.Y + arrowY), null, Color.White, 0.0f, Vector2.Zero, arrowScale, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(m_font, "Replay", new Vector2(opPointLeft, optionPos.Y), Color.Red);
                spriteBatch.DrawString(m_font, "Menu", new Vector2(opPointMiddle, optionPos.Y), Color.White);
                spriteBatch.DrawString(m_font, "Exit", new Vector2(opPointRight, optionPos.Y), Color.White);
            }
            else if (m_Pointer == 1)
            {
                spriteBatch.Draw(TextureManager.m_MenuArrow, new Vector2(opPointMiddle - 105, optionPos.Y + arrowY), null, Color.White, 0.0f, Vector2.Zero, arrowScale, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(m_font, "Replay", new Vector2(opPointLeft, optionPos.Y), Color.White);
                spriteBatch.DrawString(m_font, "Menu", new Vector2(opPointMiddle, optionPos.Y), Color.Red);
                spriteBatch.DrawString(m_font, "Exit", new Vector2(opPointRight, optionPos.Y), Color.White);
            }
            else
            {
                spriteBatch.Draw(TextureManager.m_MenuArrow, new Vector2(opPointRight - 105, optionPos.Y + arrowY), null, Color.White, 0.0f, Vector2.Zero, arrowScale, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(m_font, "Replay", new Vector2(opPointLeft, optionPos.Y), Color.White);
                spriteBatch.DrawString(m_font, "Menu", new Vector2(opPointMiddle, optionPos.Y), Color.White);
                spriteBatch.DrawString(m_font, "Exit", new Vector2(opPointRight, optionPos.Y), Color.Red);
            }


            spriteBatch.End();

        }

    }
}
