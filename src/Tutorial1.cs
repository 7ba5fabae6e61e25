/*
 * Runs a scripted tutorial as a state machine: Update and Draw both branch on the current Stage.
 * Text stages pause the game, show messages from MessageTable.Messages one after another and wait
 * for A. Action stages then replay a fixed path on one or two players through Move. Move walks the
 * parallel arrays m_Stops and m_Directions with a shared timer. When the scripted stage is run
 * with changeStage true, finishing the path steps m_Stage to the next enum value, so the enum
 * order is the script order. The text stages replace the path arrays, place the players and clear
 * the field before handing control back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tetrangle
{
    class Tutorial1 : BaseTutorial
    {
        /// <summary>
        /// The order of these values is significant: Move advances with m_Stage + 1. Move leads to
        /// Block, Wrong to WrongExp, Correct to CutExp, Cut to TrapExp and Trap to End.
        /// </summary>
        enum Stage
        {
            Start,
            Move,
            Block,
            Wrong,
            WrongExp,
            Correct,
            CutExp,
            Cut,
            TrapExp,
            Trap,
            End
        }

        enum Directions
        {
            Left,
            Right,
            Up,
            Down
        }

        Stage m_Stage;

        /// <summary>
        /// Each entry is how long, in the same units as delta, the player keeps moving in the
        /// matching m_Directions entry; the two arrays must have the same length.
        /// </summary>
        float[] m_Stops;
        Directions[] m_Directions;

        /// <summary>
        /// Position in the current path, shared by every Move call, so each text stage sets it back
        /// to 0 when it installs a new path.
        /// </summary>
        int m_CurStop;

        string[] m_Messages;
        int m_MesIndex;

        /// <summary>
        /// Delay before a text stage pauses the game and shows its text. It is 1.0 for Block and
        /// becomes 0.6 once the Correct stage is set up.
        /// </summary>
        float m_Interval;

        /// <summary>
        /// In Cut and Trap, false means the second player's path is still running and true means
        /// the first player's path is running.
        /// </summary>
        bool m_HasCut;
        /// <summary>
        /// Toggled in UpdateBlock to make the hint arrow blink.
        /// </summary>
        bool m_DrawArrow;

        public Tutorial1(TutorialState owner)
            : base(owner)
        {

            m_Stage = Stage.Start;

            m_CurStop = 0;

            // The opening path is down, right, up and left, which runs one lap of a rectangle; the
            // third leg is shorter.
            m_Stops = new float[] { 1F, 1F, 0.6F, 1F, };

            m_Directions = new Directions[] { Directions.Down, Directions.Right, Directions.Up, Directions.Left };

            // The game starts paused so the opening message can be read.
            this.m_PauseGame = true;

            this.m_TextPos = new Vector2(WinBound.X + 17, WinBound.Y + 22);
            m_TextWait = 0.0f;

            m_DrawArrow = false;

            m_HasCut = false;

            m_Interval = 1.0f;

            m_MesIndex = 0;
            m_Messages = MessageTable.Messages;

            m_Text = m_Messages[0];
        }

        #region Update
        
        /// <summary>
        /// Wrong, Correct and Move all replay the first player's path and then advance to the next
        /// stage.
        /// </summary>
        public override void Update(float delta)
        {
            switch (m_Stage)
            {
                case Stage.Start:
                    UpdateStart(delta);
                    break;
                case Stage.Move:
                    Move(delta, Players[0], true);
                    break;
                case Stage.Block:
                    UpdateBlock(delta);
                    break;
                case Stage.Wrong:
                    Move(delta, Players[0], true);
                    break;
                case Stage.WrongExp:
                    UpdateWrongExp(delta);
                    break;
                case Stage.Correct:
                    Move(delta, Players[0], true);
                    break;
                case Stage.CutExp:
                    UpdateCutExp(delta);
                    break;
                case Stage.Cut:
                    UpdateCut(delta);
                    break;
                case Stage.TrapExp:
                    UpdateTrapExp(delta);
                    break;
                case Stage.Trap:
                    UpdateTrap(delta);
                    break;
                case Stage.End:
                    UpdateEnd(delta);
                    break;
                default:
                    break;
            }
        }

        #region Update Stage
        /// <summary>
        /// The first message waits until its text has fully appeared and A is pressed. The game is
        /// then unpaused, the Move stage begins and message 1 is queued.
        /// </summary>
        public void UpdateStart(float delta)
        {
            UpdateText(delta);

            if (m_TextEnd && AWasPressed())
            {
                ResetText();
                m_Stage = Stage.Move;
                m_PauseGame = false;
                m_MesIndex = 1;
                m_Text = m_Messages[m_MesIndex];
            }
        }

        /// <summary>
        /// Moves the player along the current list of directions
        /// </summary>
        /// <returns>if true, the player stoped for a certain amount of time.</returns>
        public bool Move(float delta, PlayerObject pl, bool changeStage)
        {
            // The timer counts time spent in the current stop and is reset at each stop boundary.
            m_Timer += delta;

            // On the frame the timer reaches the stop's length, the stop advances without a move
            // call, and false is returned unless the path has ended.
            if (m_Timer >= m_Stops[m_CurStop])
            {
                m_Timer = 0;
                m_CurStop += 1;

                // Past the last stop, the index and timer wrap to 0 so the same arrays could be
                // replayed. True is returned only on this frame.
                if (m_CurStop >= m_Stops.Length)
                {
                    if (changeStage)
                    {
                        m_Stage = m_Stage + 1;
                    }
                    
                    m_CurStop = 0;
                    m_Timer = 0f;

                    return true;
                }
            }
            else
            {
                // The direction method is called on every frame inside the stop, not just once at
                // its start.
                switch (m_Directions[m_CurStop])
                {
                    case Directions.Down:
                        pl.ToDown();
                        break;
                    case Directions.Left:
                        pl.ToLeft();
                        break;
                    case Directions.Right:
                        pl.ToRight();
                        break;
                    case Directions.Up:
                        pl.ToUp();
                        break;
                    default:
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// For m_Interval after the Move stage ends the game keeps running. After that the game
        /// pauses and the messages are stepped through.
        /// </summary>
        public void UpdateBlock(float delta)
        {
            m_Timer += delta;

            

            if (m_Timer >= m_Interval)
            {
                // Setting the timer back to m_Interval each time it passes m_Interval + 0.75 makes
                // the arrow flip on or off every 0.75 time units while this stage lasts.
                if (m_Timer >= m_Interval + 0.75F)
                {
                    m_Timer = m_Interval;
                    m_DrawArrow = !m_DrawArrow;
                }

                // Each A press moves to the next message until index 5. A press on message 5
                // queues message 6 and begins the Wrong stage.
                int lastMessage = 5;

                m_PauseGame = true;

                UpdateText(delta);

                if (m_TextEnd && m_MesIndex < lastMessage)
                {
                    if (AWasPressed())
                    {
                        m_MesIndex++;
                        ResetText();
                        m_Text = m_Messages[m_MesIndex];
                    }
                }
                else if (m_TextEnd && m_MesIndex >= lastMessage)
                {
                    if (AWasPressed())
                    {
                        ResetText();
                        m_MesIndex++;
                        m_Text = m_Messages[m_MesIndex];
                        m_Stage = Stage.Wrong;
                        m_PauseGame = false;

                        // The Wrong path has eight legs and the Correct path below has seven. Both
                        // begin with the same moves from the same start point and differ only at
                        // the end.
                        m_Stops = new float[] { 0.6F, 0.6F, 0.6F, 1.8F, 0.6F, 0.6F, 0.6F, 1 };
                        m_Directions = new Directions[] { 
                            Directions.Down,
                            Directions.Left,
                            Directions.Down,
                            Directions.Right,
                            Directions.Up,
                            Directions.Left,
                            Directions.Up,
                            Directions.Left
                        };

                        // The player is reset to a fixed start and the field is cleared, so the
                        // scripted path always traces the same shape.
                        Players[0].m_Position = new Vector2(304, 164);
                        m_Owner.ClearField();

                        m_Timer = 0.0f;
                        m_CurStop = 0;
                        
                    }
                }

                

            }
        }

        /// <summary>
        /// Messages advance with A while the index is below 4. Once it is at or above 4, one A
        /// press after the text ends begins the Correct stage with the next message.
        /// </summary>
        public void UpdateWrongExp(float delta)
        {
            int lastMessage = 4;

            m_PauseGame = true;

            UpdateText(delta);

            if (m_TextEnd && m_MesIndex < lastMessage)
            {
                if (AWasPressed())
                {
                    m_MesIndex++;
                    ResetText();
                    m_Text = m_Messages[m_MesIndex];
                }
            }
            else if (m_TextEnd && m_MesIndex >= lastMessage)
            {
                if (AWasPressed())
                {
                    ResetText();
                    m_Stage = Stage.Correct;
                    m_PauseGame = false;
                    
                    m_MesIndex++;
                    m_Text = m_Messages[m_MesIndex];

                    m_Stops = new float[] { 0.6F, 0.6F, 0.6F, 1.8F, 0.6F, 0.6F, 0.6F,};
                    m_Directions = new Directions[] { 
                            Directions.Down,
                            Directions.Left,
                            Directions.Down,
                            Directions.Right,
                            Directions.Up,
                            Directions.Left,
                            Directions.Down
                        };

                    Players[0].m_Position = new Vector2(304, 164);
                    m_Owner.ClearField();

                    m_Timer = 0.0f;
                    m_CurStop = 0;

                    // This shorter delay applies to the CutExp, TrapExp and End stages that
                    // follow.
                    m_Interval = 0.6F;
                }
            }

            
        }

        /// <summary>
        /// Move has already reset the timer to 0 when this stage begins, so the game runs for
        /// m_Interval (0.6) before it pauses and the text appears. DrawCutExp uses the same check.
        /// </summary>
        public void UpdateCutExp(float delta)
        {
            if (m_Timer < m_Interval)
            {
                m_Timer += delta;

                return;
            }

            m_PauseGame = true;

            UpdateText(delta);

            if (m_TextEnd)
            {
                if (AWasPressed())
                {
                    ResetText();
                    m_Stage = Stage.Cut;
                    m_PauseGame = false;

                    m_MesIndex++;
                    m_Text = m_Messages[m_MesIndex];

                    // The second player is placed at (384, 164), beside the first, and is the one
                    // moved first in the Cut stage.
                    m_Stops = new float[] { 0.6F, 0.6F };
                    m_Directions = new Directions[]{
                        Directions.Down,
                        Directions.Left
                    };

                    Players[0].m_Position = new Vector2(304, 204);
                    Players[1].m_Position = new Vector2(384, 164);
                    m_Owner.ClearField();

                    m_Timer = 0.0f;
                    m_CurStop = 0;
                }
            }
            
        }

        /// <summary>
        /// Two paths run one after the other. The second player runs first with changeStage false,
        /// then the first player runs with changeStage true, which advances to TrapExp.
        /// </summary>
        public void UpdateCut(float delta)
        {

            if (!m_HasCut)
            {
                if (Move(delta, Players[1], false))
                {
                    m_CurStop = 0;
                    m_HasCut = true;

                    // The first player's path goes down and right, where the left-moving path
                    // went.
                    m_Stops = new float[] { 0.6F, 0.6F };
                    m_Directions = new Directions[]{
                        Directions.Down,
                        Directions.Right
                    };
                }
            }
            else
            {
                if (Move(delta, Players[0], true))
                {
                    m_HasCut = false;
                    // StopMove is called once the path is over so the first player does not keep
                    // going during the next stage's delay.
                    Players[0].StopMove();
                }
            }



        }

        public void UpdateTrapExp(float delta)
        {
            if (m_Timer < m_Interval)
            {
                m_Timer += delta;

                return;
            }

            // The last message, at index Length - 1, is kept for the End stage. Messages advance
            // until index Length - 2, and that index's A press loads the last message and begins
            // Trap.
            int lastMessage = m_Messages.Length - 2;

            m_PauseGame = true;

            UpdateText(delta);

            if (m_TextEnd && m_MesIndex < lastMessage)
            {
                if (AWasPressed())
                {
                    m_MesIndex++;
                    ResetText();
                    m_Text = m_Messages[m_MesIndex];
                }
            }
            else if (m_TextEnd && m_MesIndex >= lastMessage)
            {
                if (AWasPressed())
                {
                    ResetText();
                    m_Stage = Stage.Trap;
                    m_PauseGame = false;

                    m_MesIndex++;
                    m_Text = m_Messages[m_MesIndex];

                    // The second player runs this four-leg loop first. UpdateTrap then changes the
                    // durations in place for the first player's run along the same directions.
                    m_Stops = new float[] { 0.75F, 0.75F, 0.35F, 0.9F};
                    m_Directions = new Directions[]{
                        Directions.Down,
                        Directions.Right,
                        Directions.Up,
                        Directions.Left
                    };

                    Players[0].m_Position = new Vector2(332, 154);
                    Players[1].m_Position = new Vector2(384, 214);
                    m_Owner.ClearField();

                    m_Timer = 0.0f;
                    m_CurStop = 0;
                }
            }
        }

        /// <summary>
        /// Same two-phase pattern as UpdateCut. Here the second player's loop is followed by the
        /// first player's longer loop, and that loop's end advances to End.
        /// </summary>
        public void UpdateTrap(float delta)
        {
            if (!m_HasCut)
            {
                if (Move(delta, Players[1], false))
                {
                    m_CurStop = 0;

                    m_Timer = 0f;
                    m_HasCut = true;
                    
                    // The array is changed in place, so the directions stay down, right, up and
                    // left while every leg lasts longer than before.
                    m_Stops[0] = 1.25F;
                    m_Stops[1] = 1.1F;
                    m_Stops[2] = 0.9F;
                    m_Stops[3] = 1.4F;
                    Players[1].StopMove();
                }
            }
            else
            {
                // The first player's run ends the scripted play. m_HasCut, the timer and the stop
                // index are cleared, and End then waits m_Interval from zero.
                if (Move(delta, Players[0], true))
                {
                    m_HasCut = false;

                    m_PauseGame = false;
                    m_Timer = 0.0f;
                    m_CurStop = 0;
                }
            }
        }

        /// <summary>
        /// Shows the last message after the usual delay; A then returns to the main menu.
        /// </summary>
        public void UpdateEnd(float delta)
        {
            if (m_Timer < m_Interval)
            {
                m_Timer += delta;

                return;
            }

            m_PauseGame = true;

            UpdateText(delta);

            if (m_TextEnd && AWasPressed())
            {
                m_Owner.Manager.ChangeState(GameStates.Menu);
            }
        }
        #endregion
        #endregion

        #region Draw

        /// <summary>
        /// Wrong has no case and falls to the default, so it draws nothing, as do Move, Correct,
        /// Cut and Trap. Stages that share a draw method differ only in the text they show.
        /// </summary>
        public override void Draw(SpriteBatch sp)
        {
            switch (m_Stage)
            {
                case Stage.Start:
                    DrawStart(sp);
                    break;
                case Stage.Move:
                    break;
                case Stage.Block:
                    DrawBlock(sp);
                    break;
                case Stage.WrongExp:
                    DrawStart(sp);
                    break;
                case Stage.Correct:
                    break;
                case Stage.CutExp:
                    DrawCutExp(sp);
                    break;
                case Stage.Cut:
                    break;
                case Stage.TrapExp:
                    DrawStart(sp);
                    break;
                case Stage.Trap:
                    break;
                case Stage.End:
                    DrawCutExp(sp);
                    break;
                default:
                    break;
            }


        }

        public void DrawStart(SpriteBatch sp)
        {
            sp.Begin();

            DrawText(sp);

            sp.End();
        }

        /// <summary>
        /// Unlike DrawCutExp, this draws the text even before UpdateBlock's delay has passed.
        /// </summary>
        public void DrawBlock(SpriteBatch sp)
        {
            sp.Begin();

            DrawText(sp);

            if (m_DrawArrow)
            {
                // The arrow is drawn 50 pixels left of the game area's right edge at y = 200. It
                // is rotated 270 degrees about its centre and drawn at half size.
                Vector2 pos = new Vector2(GameArea.X + GameArea.Width - 50, 200);
                sp.Draw(TextureManager.m_Arrow, pos, null, Color.White, MathHelper.ToRadians(270), new Vector2(TextureManager.m_Arrow.Width * 0.5F, TextureManager.m_Arrow.Height * 0.5F), 0.5F, SpriteEffects.None, 0.0f);
            }

            sp.End();

        }

        /// <summary>
        /// Text is hidden until the timer reaches m_Interval, matching the delay in UpdateCutExp
        /// and UpdateEnd.
        /// </summary>
        public void DrawCutExp(SpriteBatch sp)
        {
            if (m_Timer >= m_Interval)
            {
                sp.Begin();
                DrawText(sp);
                sp.End();
            }
        }
        #endregion
    }
}
