/*
 * Runs the front end as a small state machine: Update and Draw each branch on `state`, moving from
 * the flashing title screen to the main menu, then to player-count selection and a per-slot
 * controller join screen, or off to the tutorial or credits. The title screen records the pad that
 * pressed Start in GameInfo.ActiveControllers, and later steps treat that first entry as the host.
 * SetupControllers must run before UpdateController, because it fills `stages` and puts the host
 * into `joinedPads`. InitializeGame then rebuilds the active controller list from `joinedPads`,
 * switches the manager to Play and rewinds this state to the title.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace Tetrangle
{
    class MenuState : GameState
    {
        /// <summary>
        /// The screen currently shown; Update and Draw each handle only the branch matching this
        /// value on a given frame.
        /// </summary>
        protected enum States
        {
            Title = 0,      //Title screen
            Main = 1,       //Main menu
            Player = 2,     //Player Selection
            Controller = 3, //Controller join
            Credit = 4,     //Credits
        };

        /// <summary>
        /// Status of one player slot on the join screen; the game may start only when no slot is
        /// Open, and AI slots display the same READY text as joined humans.
        /// </summary>
        protected enum Stages
        {
            Open = 0,
            Ready = 1,
            AI = 2,
            Closed = 3,
        };

        private MenuObject menu;
        private PlayerMenu playerMenu;

        bool loaded = false;

        States state;

        /// <summary>
        /// Indexed by player slot 0 to 3; slot 0 is always the host's and is forced to Ready in
        /// SetupControllers.
        /// </summary>
        Stages[] stages = new Stages[4];

        /// <summary>
        /// Pad indices stored as ints in join order; entry j is the pad that filled slot j, and
        /// entry 0 is the host seeded by SetupControllers.
        /// </summary>
        List<int> joinedPads = new List<int>();

        float m_Timer;      //Used for animation timing
        bool m_DoDraw;      //Used for flashing images

        /// <summary>
        /// With the timer reset to zero on each flip, the prompt is visible for 0.6 seconds and
        /// hidden for 0.6, a full blink every 1.2 seconds.
        /// </summary>
        const float m_FlipTime = 0.6f;  //Time to flip the flashing images
        
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="game">This Game1 instance</param>
        public MenuState(Game game)
            : base(game)
        {
            // MenuUpdate handles the values 0 to 3 returned by this menu.
            menu = new MenuObject(4);
            state = States.Title;
            m_Timer = 0;
            m_DoDraw = true;
        }

        /// <summary>
        /// Called Before the state updates for the first time
        /// </summary>
        public override void Initialize()
        {
            // Rewinds to the title screen with the prompt visible; GameInfo.ActiveControllers is
            // left as it is here.
            state = States.Title;

            m_Timer = 0;
            m_DoDraw = true;

            // Every slot starts Open until SetupControllers assigns real stages for the chosen
            // player count.
            stages[0] = Stages.Open;
            stages[1] = Stages.Open;
            stages[2] = Stages.Open;
            stages[3] = Stages.Open;

            joinedPads.Clear();
        }

        /// <summary>
        /// will be called when leaving this gamestate
        /// </summary>
        public override void ShutDown()
        {
            //Not used
        }

        /// <summary>
        /// Will allow for shifting between Menus, Initial Update, and Credit Update
        /// </summary>
        /// <param name="delta">Time per frame</param>
        public override void Update (float delta)
        {
            // Only the title screen needs the frame time, since it drives the flashing prompt; the
            // other screens react to input alone.
            if (state == States.Title)
            {
                if(UpdateTitle(delta))
                    state = States.Main;
            }
            else if (state == States.Main)
            {
                MenuUpdate();
            }
            else if (state == States.Credit)
            {
                UpdateCredit();
            }
            else if (state == States.Player)
            {
                PlayerMenuUpdate();
            }
            else if (state == States.Controller)
            {
                UpdateController(delta);
            }
        }

        /// <summary>
        /// Update Method while on the title screen
        /// </summary>
        /// <param name="delta">Time per frame</param>
        /// <returns>Bool of whether or not the game should move to the next menu</returns>
        public bool UpdateTitle(float delta)
        {
            // Starts true and only the final else clears it, so any Start press or Enter or Space
            // moves on to the main menu.
            bool returnValue = true;
            
            m_Timer += delta;

            // The timer is reset rather than reduced, so time beyond 0.6 is dropped; at 60 frames
            // per second (delta about 0.0167) a flip comes every 36 frames.
            if (m_Timer >= m_FlipTime)
            {
                m_Timer = 0;
                m_DoDraw = !m_DoDraw;
            }

            // The first four checks catch exactly one pad pressing Start; the next four catch
            // several at once and pick the lowest-numbered pad, so either way the lowest pressed
            // pad becomes the first active controller.
            if (InputManager.IsPressed(0, Buttons.Start) && !InputManager.IsPressed(1, Buttons.Start) && !InputManager.IsPressed(2, Buttons.Start) && !InputManager.IsPressed(3, Buttons.Start))
                GameInfo.ActiveControllers.Add(PlayerIndex.One);

            else if (!InputManager.IsPressed(0, Buttons.Start) && InputManager.IsPressed(1, Buttons.Start) && !InputManager.IsPressed(2, Buttons.Start) && !InputManager.IsPressed(3, Buttons.Start))
                GameInfo.ActiveControllers.Add(PlayerIndex.Two);

            else if (!InputManager.IsPressed(0, Buttons.Start) && !InputManager.IsPressed(1, Buttons.Start) && InputManager.IsPressed(2, Buttons.Start) && !InputManager.IsPressed(3, Buttons.Start))
                GameInfo.ActiveControllers.Add(PlayerIndex.Three);

            else if (!InputManager.IsPressed(0, Buttons.Start) && !InputManager.IsPressed(1, Buttons.Start) && !InputManager.IsPressed(2, Buttons.Start) && InputManager.IsPressed(3, Buttons.Start))
                GameInfo.ActiveControllers.Add(PlayerIndex.Four);

            else if (InputManager.IsPressed(0, Buttons.Start))
                GameInfo.ActiveControllers.Add(PlayerIndex.One);

            else if (InputManager.IsPressed(1, Buttons.Start))
                GameInfo.ActiveControllers.Add(PlayerIndex.Two);

            else if (InputManager.IsPressed(2, Buttons.Start))
                GameInfo.ActiveControllers.Add(PlayerIndex.Three);

            else if (InputManager.IsPressed(3, Buttons.Start))
                GameInfo.ActiveControllers.Add(PlayerIndex.Four);

            else if (InputManager.IsPressed(Keys.Enter) || InputManager.IsPressed(Keys.Space))
            {
                // The keyboard counts as pad one.
                returnValue = true;
                GameInfo.ActiveControllers.Add(PlayerIndex.One);
            }

            else
                returnValue = false;

            return returnValue;
        }

        /// <summary>
        /// Update Method for the main menu
        /// </summary>
        public void MenuUpdate()
        {
            // Any value outside 0 to 3 leaves the main menu showing for another frame.
            switch (menu.update())
            {
                case 0: //Local Play
                    // A fresh PlayerMenu each time, so its selection starts over on every visit.
                    playerMenu = new PlayerMenu(4);
                    state = States.Player;

                    break;

                case 1: //Tutorial
                    GameInfo.ResetGame();
                    // The tutorial is fixed at two players and no AI; pad one is appended after
                    // the pad already recorded on the title screen.
                    GameInfo.SetNumberOfPlayers(2, 0);
                    GameInfo.ActiveControllers.Add(PlayerIndex.One);
                    manager.ChangeState(GameStates.Tutorial);
                    manager.GetState(GameStates.Tutorial).Initialize();
                    // This state is rewound to the title so that returning to the menu starts from
                    // the top.
                    state = States.Title;
                    m_DoDraw = true;
                    m_Timer = 0;
                    break;

                case 2: //Credits
                    state = States.Credit;
                    break;

                case 3: //Exit
                    game.Exit();
                    break;

                default: break;
            }
        }

        /// <summary>
        /// Updates the Credits screen
        /// </summary>
        public void UpdateCredit()
        {
            // Only the first active controller's B, or Space on the keyboard, leaves the credits.
            if (InputManager.IsPressed(GameInfo.GetActiveController(0), Buttons.B)
                || InputManager.IsPressed(Keys.Space))
            {
                state = States.Main;
            }
        }

        public void PlayerMenuUpdate()
        {
            // 99 means back; 0 to 3 is the human player count minus one; any other value keeps
            // this screen for another frame.
            int result = playerMenu.Update();

            if (result == 99)
            {
                state = States.Main;
            }
            else if (result >= 0 && result <= 3)
            {
                // m_AIPointer is passed on as the AI count; for example a result of 1 with an AI
                // count of 1 sets two humans and one AI.
                GameInfo.SetNumberOfPlayers(result + 1, playerMenu.m_AIPointer);

                SetupControllers(result + 1, playerMenu.m_AIPointer);
            }
        }

        /// <summary>
        /// Fills the slots from 3 down to 0: slots past the total are Closed, the highest remaining
        /// slots take the AI players, and the rest are Ready.
        /// </summary>
        public void SetupControllers(int numPlayers, int numOfAI)
        {
            int numOfAIPlaced = 0;

            // For example numPlayers 2 and numOfAI 1 give a total of 3, so slot 3 is Closed, slot
            // 2 is AI, and slots 1 and 0 are Ready.
            int total = numPlayers + numOfAI;

            for (int i = stages.Length - 1; i >= 0; i--)
            {
                if (i + 1 > total)
                    stages[i] = Stages.Closed;
                else if (numOfAIPlaced < numOfAI)
                {
                    stages[i] = Stages.AI;
                    numOfAIPlaced++;
                }
                else
                    stages[i] = Stages.Ready;
            }
            // Makes sure slot 0 stays the host's whatever the loop assigned.
            stages[0] = Stages.Ready;

            // The host becomes joinedPads[0], whose Start button UpdateController uses to begin
            // the game.
            joinedPads.Add((int)GameInfo.ActiveControllers[0]);

            state = States.Controller;

        }

        public void InitializeGame()
        {
            // Join order becomes the new controller order, so slot i is played by
            // ActiveControllers[i].
            GameInfo.ActiveControllers.Clear();

            //Microsoft thought it was a good idea to make
            //PlayerIndex just an enum, so we couldn't add
            //Index's directly into this list, which causes
            //us to add them each manually
            for (int i = 0; i < joinedPads.Count; i++)
                GameInfo.ActiveControllers.Add((PlayerIndex)joinedPads[i]);

            // All four pad indices are registered with GameInfo, whether or not they joined.
            GameInfo.AddNewPad(PlayerIndex.One);
            GameInfo.AddNewPad(PlayerIndex.Two);
            GameInfo.AddNewPad(PlayerIndex.Three);
            GameInfo.AddNewPad(PlayerIndex.Four);

            // Cleared so that the next visit to the join screen begins with no pads.
            joinedPads.Clear();

            // The game is reset before the Play state is made current and initialised.
            GameInfo.ResetGame();
            manager.ChangeState(GameStates.Play);
            manager.GetState(GameStates.Play).Initialize();

            // Rewinds this menu so that coming back later shows the title screen with its prompt
            // visible.
            state = States.Title;
            m_DoDraw = true;
            m_Timer = 0;
        }

        public void UpdateController(float delta)
        {
            // Starting needs every slot to be non-Open, and then the host's Start or Enter; the
            // return skips the rest of the frame's input.
            if (stages[0] != Stages.Open && stages[1] != Stages.Open
                && stages[2] != Stages.Open && stages[3] != Stages.Open)
            {
                if (InputManager.IsPressed((PlayerIndex)joinedPads[0], Buttons.Start)
                || InputManager.IsPressed(Keys.Enter))
                {
                    InitializeGame();
                    return;
                }
            }

            // The host's B, or Space or B on the keyboard, goes back to player selection; `stages`
            // is not reset because SetupControllers assigns it again on the way back in.
            if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.B)
                || InputManager.IsPressed(Keys.Space)
                || InputManager.IsPressed(Keys.B))
            {
                state = States.Player;
                joinedPads.Clear();
                return;
            }

            // Checks each pad other than the host's for join (Start) and leave (B) presses.
            for (int i = 0; i < 4; i++)
            {
                if (i != (int)GameInfo.ActiveControllers[0])
                {
                    if (InputManager.IsPressed((PlayerIndex)i, Buttons.Start))
                    {
                        bool joined = false;
                        for (int j = 0; j < joinedPads.Count; j++)
                        {
                            if (i == joinedPads[j])
                            {
                                joined = true;
                                break;
                            }
                        }

                        if (joined)
                            continue;

                        // joinedPads includes the host, so the cap equals the human count; with
                        // two humans the host plus one more pad fills it, and a later press
                        // returns and ends this frame's loop.
                        if (joinedPads.Count >= GameInfo.NumberOfPlayers - GameInfo.NumberOfAI)
                            return;

                        joinedPads.Add(i);
                        // The new pad fills the slot matching its position in join order.
                        stages[joinedPads.Count - 1] = Stages.Ready;

                    }

                    // Pressing B while joined removes the pad; pressing B when not joined does
                    // nothing.
                    if (InputManager.IsPressed((PlayerIndex)i, Buttons.B))
                    {
                        bool joined = false;
                        int num = -1;
                        for (int j = 0; j < joinedPads.Count; j++)
                        {
                            if (i == joinedPads[j])
                            {
                                joined = true;
                                num = j;
                                break;
                            }
                        }

                        if (joined)
                        {
                            joinedPads.RemoveAt(num);
                            // Entries after the removed pad shift down, so the last filled slot is
                            // the one reopened; for example with joinedPads [0, 2, 3], pad 2
                            // leaving gives [0, 3] and reopens slot 2.
                            stages[joinedPads.Count] = Stages.Open;
                        }
                    }
                }
            }        
        }

        /// <summary>
        /// Call to draw the menu to the correct render window
        /// </summary>
        /// <param name="delta">Time in Seconds per frame</param>
        public override void Draw(float delta)
        {
            if (state == States.Title)
            {
                // Title text is placed by fixed pixel offsets from the centre of the viewport.
                Vector2 Origin = new Vector2(GraphicsDevice.Viewport.Width * 0.5f, GraphicsDevice.Viewport.Height * 0.5f);

                spriteBatch.Begin();
                spriteBatch.DrawString(TextureManager.m_ExLargeFont, "Tetrangle",
                    new Vector2(Origin.X - 150, 40),
                    Color.White);

                if (m_DoDraw)
                    spriteBatch.DrawString(TextureManager.m_LargeFont, "Press Start",
                        new Vector2(Origin.X - 120, Origin.Y),
                        Color.White);

                spriteBatch.End();
            }
            else if (state == States.Main)
            {
                menu.draw(spriteBatch, new Rectangle(0, 0, GraphicsDevice.Viewport.Width
                    , GraphicsDevice.Viewport.Height));
            }
            else if (state == States.Credit)
            {
                DrawCredits();
            }
            else if (state == States.Player)
            {
                // Guards the draw for as long as no PlayerMenu exists.
                if (playerMenu != null)
                    playerMenu.draw(spriteBatch, new Rectangle(0, 0, GraphicsDevice.Viewport.Width
                    , GraphicsDevice.Viewport.Height));
            }
            else if (state == States.Controller)
            {
                DrawControllers();
            }
        }

        /// <summary>
        /// Draws the credit screen to the appropriate spriteBatch
        /// </summary>
        public void DrawCredits()
        {
            // Both columns use fixed x positions (250 and 650) and rows 40 pixels apart from y =
            // 200.
            Vector2 Origin = new Vector2(GraphicsDevice.Viewport.Width * 0.5f, GraphicsDevice.Viewport.Height * 0.5f);

            // The prompt names only Space, but UpdateCredit also accepts B on the first active
            // controller.
            string helpString = "Press Space to go back";

            spriteBatch.Begin();
            spriteBatch.DrawString(TextureManager.m_ExLargeFont, "CREDITS", 
                new Vector2(Origin.X - 150, 50),
                Color.Red);

            float x = 250;

            spriteBatch.DrawString(TextureManager.m_MidFont, "Team Sample",
                new Vector2(x, 200),
                Color.Red);
            spriteBatch.DrawString(TextureManager.m_MidFont, "pixelfox",
                new Vector2(x, 240),
                Color.Silver);
            spriteBatch.DrawString(TextureManager.m_MidFont, "Jordan Reed",
                new Vector2(x, 280),
                Color.Silver);
            spriteBatch.DrawString(TextureManager.m_MidFont, "Casey Holt",
                new Vector2(x, 320),
                Color.Silver);

            x = 650;

            spriteBatch.DrawString(TextureManager.m_MidFont, "Special Thanks",
                new Vector2(x, 200),
                Color.Red);
            spriteBatch.DrawString(TextureManager.m_MidFont, "X48 Huddersfield by",
                new Vector2(x, 240),
                Color.Silver);
            spriteBatch.DrawString(TextureManager.m_MidFont, " - Pixel Lab",
                new Vector2(x, 280),
                Color.Silver);
            spriteBatch.DrawString(TextureManager.m_MidFont, " - Microsoft",
                new Vector2(x, 320),
                Color.Silver);

            spriteBatch.DrawString(TextureManager.m_MidFont, helpString,
                new Vector2(Origin.X - 220, Origin.Y + 240),
                Color.White);
            spriteBatch.End();
        }

        public void DrawControllers()
        {
            // Slot i is drawn at viewport X + 75 + 250 * i, so slot 3 sits at X + 825, all at 85
            // pixels above the vertical centre.
            int startingPos = Game1.ViewportRect.X + 75;
            int midPos = (Game1.ViewportRect.Y + Game1.ViewportRect.Height / 2) - 85;

            int distance = 250;

            string temp = "";

            spriteBatch.Begin();

            for (int i = 0; i < stages.Length; i++)
            {
                // Slot labels are zero-based, Player0 to Player3, and each uses the colour at the
                // same index in GameInfo.PlayerColours.
                temp = "Player" + i + "\n";
                if (stages[i] == Stages.Open)
                {
                    temp += "OPEN"; //Controller is not in
                }
                else if (stages[i] == Stages.Ready)
                {
                    temp += "READY";   //Controller has Joined
                }
                else if (stages[i] == Stages.Closed)
                {
                    temp += "CLOSED";  //Controller is not being used
                }
                else if (stages[i] == Stages.AI)
                {
                    temp += "READY";
                }
                
                spriteBatch.DrawString(TextureManager.m_LargeFont, temp, new Vector2(i * distance + startingPos, midPos), GameInfo.PlayerColours[i]);
            }

                
            // Matches the start condition in UpdateController, so the prompt changes exactly when
            // Start can begin the game.
            if (stages[0] != Stages.Open && stages[1] != Stages.Open
                && stages[2] != Stages.Open && stages[3] != Stages.Open)
            {
                spriteBatch.DrawString(TextureManager.m_LargeFont, "Press Start to Begin"
                    , new Vector2(Game1.ViewportRect.X + Game1.ViewportRect.Width / 2 - 250, midPos + 300), Color.White);
            }
            else
            {
                spriteBatch.DrawString(TextureManager.m_LargeFont, "Press Start to Join"
                    , new Vector2(Game1.ViewportRect.X + Game1.ViewportRect.Width / 2 - 250, midPos + 300), Color.White);
            }

            spriteBatch.End();



        }

    }
}
