/*
 * Base class for game states: each state pulls the state manager, content manager and graphics
 * device manager from the game's service container when it is constructed, and creates its own
 * SpriteBatch. Subclasses implement the Initialize, Update, Draw and ShutDown lifecycle, with
 * Update and Draw receiving a float delta.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    // State = 状態  と言う意味、ターンを含めたゲームの状態
    abstract class GameState
    {
        protected SpriteBatch spriteBatch;
        protected Game game;
        protected ContentManager content;
        protected GraphicsDeviceManager graphics;
        protected GameStateManager manager;

        public abstract void Initialize();
        public abstract void Update( float delta );
        public abstract void Draw( float delta );
        public abstract void ShutDown();

        public GameState( Game game )
        {
            this.game = game;
            // The as casts yield null for any service that is not registered, so services must be
            // added before a state is constructed.
            manager = game.Services.GetService( typeof( GameStateManager ) ) as GameStateManager;
            content = game.Services.GetService( typeof( ContentManager ) ) as ContentManager;
            graphics = game.Services.GetService( typeof( GraphicsDeviceManager ) ) as GraphicsDeviceManager;
            // Goes through the GraphicsDevice property, which needs the GraphicsDeviceManager
            // service to be present.
            spriteBatch = new SpriteBatch( GraphicsDevice );
        }

        public Game Game
        {
            get { return game; }
        }

        public GameStateManager Manager
        {
            get { return manager; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphics.GraphicsDevice; }
        }

        public GraphicsDeviceManager GraphicsManager
        {
            get { return graphics; }
        }

        public ContentManager Content
        {
            get { return content; }
        }
    }
}
