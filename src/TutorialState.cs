/*
 * Runs the play round as a scripted two-player tutorial: it reuses PlayState's grid, trail and
 * shape logic but hands the players to a TutorialManager. It skips the countdown and time-limit
 * handling, and only the first active controller can pause.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    class TutorialState : PlayState
    {
        private TutorialManager m_Tutorial;
        #region Constructor and Initialize
        public TutorialState(Game game)
            : base(game)
        {
            m_CountDown = false;
            m_countDownTimer = 10.0f;
        }

        public override void Initialize()
        {
			// Written before base.Initialize because that call sizes the player arrays from
			// GameInfo.NumberOfPlayers and copies TimeLimit; 9999 keeps the displayed timer far
			// from zero, and this Update never counts it down.
			GameInfo.NumberOfPlayers = 2;
			GameInfo.TimeLimit = 9999.0f;
			m_NumPlayers = 2;
			base.Initialize();

            // Set again because base.Initialize turns the countdown back on; a timer of 10 is past
            // the 4-second mark, so Draw shows neither countdown digits nor GO!.
            m_CountDown = false;
            m_countDownTimer = 10.0f;

            // Moves the first player 200 pixels right and down from its diagonal spawn.
            m_Players[0].m_Position += new Vector2(200.0f, 200.0f);

            m_Players[0].m_Scripted = true;
            m_Players[1].m_Scripted = true;
            m_Tutorial = new TutorialManager(m_Players, this);
        }
        #endregion

        #region Clean Up
        public override void ShutDown()
        {
            for (int i = 0; i < m_NumPlayers; ++i)
            {
                m_Players[i] = null;
                m_PointsUsed[i].Clear();
            }
            m_Points.Clear();
        }
        #endregion

        #region Update
        public override void Update(float delta)
        {
            if (this.Game.IsActive)
            {
                m_Tutorial.Update(delta);
                // While the tutorial manager pauses, players and HUD freeze but particles keep
                // animating.
                if (m_Tutorial.m_Pause == false)
                {
                    UpdatePlayers(delta);
                    m_Hud.Update(delta);
                }
                m_Particles.Update(delta);
                // Only the first active controller's Start button, Escape, or that controller
                // disconnecting opens the pause screen, which is told to return to the tutorial.
                if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.Start) ||
                    (InputManager.m_PadState[(int)GameInfo.ActiveControllers[0]].IsConnected == false &&
                    InputManager.m_OldPadStates[(int)GameInfo.ActiveControllers[0]].IsConnected == true) ||
                    InputManager.IsPressed(Keys.Escape))
                {
                    manager.ChangeState(GameStates.Pause);
                    (manager.GetState(GameStates.Pause) as PauseState).Pause(GameStates.Tutorial, GameInfo.ActiveControllers[0]);
                }
            }
        }
        #endregion
        #region Draw
        public override void Draw(float delta)
        {
            base.Draw(delta);
            m_Tutorial.Draw(this.spriteBatch);
        }
        #endregion
        #region Helper Functions
        /// <summary>
        /// Resets every grid point; the per-player trail lists and turn points are left as they
        /// are.
        /// </summary>
        public void ClearField()
        {
            int numPoints = m_Points.Count;
            for (int i = 0; i < numPoints; ++i)
            {
                m_Points[i].Reset();
            }
        }
        #endregion
    }
}
