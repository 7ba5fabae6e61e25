using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    /// <summary>
    /// Handles the pausing to the Game
    /// </summary>
    class PauseState : GameState
    {
        /// <summary>
        /// Each flash phase lasts 0.75 s.
        /// </summary>
        const float _FlipTime = 0.75f;  //The amount of time to flip the flashing messages

        float m_Timer;      //Used to flip the timing

        /// <summary>
        /// Rises by 5 per frame during the fade, so final darkness depends on frame rate. About 30
        /// frames at 60 fps give 150.
        /// </summary>
        int m_alpha;        //The alpha value of the grey 
        bool m_DoDraw;      //Do the flash messages draw
        bool m_entering;    //Is the pause state entering

        Menu m_Menu;        //An instance of a menu for the Pause state

        public PlayerIndex m_Controller;    //The index of the player that acquied the pause

        /// <summary>
        /// Must be set through Pause before this state becomes active. Draw renders this state
        /// underneath the overlay.
        /// </summary>
        public GameStates m_prevState;      //The previous state located 1 frame before the pause

        /// <summary>
        /// The Constructor for the Pause state
        /// </summary>
        /// <param name="game">The game state</param>
        public PauseState(Game game)
            : base(game)
        {
            m_Timer = 0;
            m_DoDraw = true;
            m_entering = true;

            m_Menu = new Menu(TextureManager.m_MenuArrow, Color.Red, Color.White);

            // Items sit 80 px apart, and their order defines SelectedNumber 0-3 in Update.
            float x = 520;
            float y = 275;
            m_Menu.AddMenuItem("Resume", new Vector2(x, y));
            m_Menu.AddMenuItem("Restart", new Vector2(x, y + 80));
            m_Menu.AddMenuItem("Main Menu", new Vector2(x, y + 160));
            m_Menu.AddMenuItem("Quit", new Vector2(x, y + 240));

            m_alpha = 0;

        }

        /// <summary>
        /// Required for every game state. Is called the first time the game state is made active
        /// </summary>
        public override void Initialize()
        {
            //Not Used
        }

        /// <summary>
        /// called when the game is shutting down
        /// </summary>
        public override void ShutDown()
        {
            //Not Used
        }

        /// <summary>
        /// Updates the state each frame
        /// </summary>
        /// <param name="delta">time on frame</param>
        public override void Update(float delta)
        {
            m_Timer += delta;

            // During the 0.5 s fade-in all input is ignored.
            if (m_entering)
            {
                m_alpha += 5;
                if (m_Timer >= 0.5f)
                {
                    m_entering = false;
                    // The timer restarts so flashing is timed from the end of the fade.
                    m_Timer = 0;
                }

                return;
            }

            //Keeps Track when items should flash
            if (m_Timer >= _FlipTime)
            {
                m_Timer = 0;
                m_DoDraw = !m_DoDraw;
            }

            //Update the menu for all of the items
            m_Menu.Update(delta, m_Controller);

            //Menu for the pause state
            if (m_Menu.Selected)
            {
                switch (m_Menu.SelectedNumber)
                {
                        //Resume
                    case 0:
                        manager.ChangeState(m_prevState);

                        break;
                        //Restart
                    case 1:
                        // Reset comes before re-initializing the paused state so it starts from
                        // fresh game info.
                        GameInfo.ResetGame();
                        manager.ChangeState(m_prevState);
                        GameState state = manager.GetState(m_prevState);
                        state.Initialize();

                        break;
                        //MM
                    case 2:
                        manager.ChangeState(GameStates.Menu);
                        // Clearing lets the title screen record a new owner pad.
                        GameInfo.ActiveControllers.Clear();

                        break;
                        //Quit
                    case 3:
                        game.Exit();
                        break;
                }

                
                // Puts the fade and menu back to their starting values so the next pause fades in
                // again.
                m_Timer = 0;
                m_entering = true;
                m_alpha = 0;
                m_Menu.Selected = false;
                m_Menu.SelectedNumber = 0;

            }

            // Only the pad that paused can resume with Start.
            if (InputManager.IsPressed(m_Controller, Buttons.Start))
            {
                manager.ChangeState(m_prevState);
                m_Menu.Selected = false;
                m_Menu.SelectedNumber = 0;
                m_entering = true;
                m_alpha = 0;
                m_Timer = 0;
            }
        }

        /// <summary>
        /// Resets everything for pausing
        /// </summary>
        /// <param name="prevState">the state to be returned to</param>
        /// <param name="controller">the controller that paused the game</param>
        public void Pause(GameStates prevState, PlayerIndex controller)
        {
            m_Controller = controller;
            m_prevState = prevState;
            m_Menu.Selected = false;
            m_Menu.SelectedNumber = 0;
            m_entering = true;
            m_alpha = 0;
            m_Timer = 0;
        }

        /// <summary>
        /// Draws the pause screen
        /// </summary>
        /// <param name="delta">Time per frame</param>
        public override void Draw(float delta)
        {
            spriteBatch.Begin();
            // The paused state is drawn first so the overlay darkens it.
            GameState state = Manager.GetState(m_prevState);
            state.Draw(delta);

            int grey = 0;
            spriteBatch.Draw(TextureManager.m_White,
                new Rectangle(0, 0, Game1._SCREEN_WIDTH, Game1._SCREEN_HEIGHT),
                new Color(grey, grey, grey, m_alpha));

            // Title and menu stay hidden until the fade-in ends.
            if (!m_entering)
            {
                if (m_DoDraw)
                {

                    float x = Game1.ViewportRect.Width * 0.5f - 50;
                    float y = Game1.ViewportRect.Height * 0.25f - 25;


                    spriteBatch.DrawString(TextureManager.m_LargeFont,
                        "Paused",
                        new Vector2(x, y),
                        Color.White);
                }

                m_Menu.Draw(spriteBatch, TextureManager.m_MidFont, true);

            }

            spriteBatch.End();
        }
    }
}
