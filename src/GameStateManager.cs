/*
 * Keeps one GameState per GameStates key and passes each frame's Update and Draw to the current
 * one. The constructor registers the content manager, graphics manager and this manager as game
 * services, so other code can fetch them. States are added straight into the public dictionary. A
 * current key with no entry makes Update and Draw do nothing instead of throwing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Tetrangle
{
    public enum GameStates
    {
        Splash,
        Menu,
        Tutorial,
        Play,
        Pause,
        GameOver
    }

    class GameStateManager
    {
        public Dictionary<GameStates, GameState> m_States;

        public GameStates m_CurrentState;

        public GameStateManager(Game game, ContentManager content, GraphicsDeviceManager graphics)
        {
            this.m_States = new Dictionary<GameStates, GameState>();
            game.Services.AddService(typeof(ContentManager), content);
            game.Services.AddService(typeof(GraphicsDeviceManager), graphics);
            game.Services.AddService(typeof(GameStateManager), this);
        }

        public GameState GetState(GameStates state)
        {
            // Indexes directly, so a key with no registered state throws KeyNotFoundException.
            return this.m_States[state];
        }

        public void ChangeState(GameStates newState)
        {
            // Only switches the key; no enter or exit code runs, and the new state is used from
            // the next Update.
            this.m_CurrentState = newState;
        }

        public void Update(float delta)
        {
            GameState state;

            if (this.m_States.TryGetValue(this.m_CurrentState, out state))
            {
                state.Update(delta);
            }
        }

        public void Draw(float delta)
        {
            GameState state;

            if (this.m_States.TryGetValue(this.m_CurrentState, out state))
            {
                state.Draw(delta);
            }
        }
    }
}
