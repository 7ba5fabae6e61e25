/*
 * Hosts the game loop: it asks for a 1280x720 back buffer, initializes the static random,
 * game-info, texture and sound managers, and registers six screens with a GameStateManager that
 * starts on the menu. Each frame it passes elapsed seconds to InputManager and then to the state
 * manager. After the current state draws, it paints gray bars over the margin outside a title-safe
 * rectangle. That rectangle is kept in the static ViewportRect, which PlayState uses to place the
 * play grid and the players.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {       
        // DEFINES
        public const int _SCREEN_WIDTH = 1280;
        public const int _SCREEN_HEIGHT = 720;
        public const bool _DEBUG_MODE = false;

        // DECLARE VARIABLES
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        GameStateManager m_StateManager;

        public static TimeSpan m_TimeSpan;

        /// <summary>
        /// Title-safe area at 85% of the viewport, set once in Initialize; PlayState reads it
        /// statically when it builds a round.
        /// </summary>
        public static Rectangle ViewportRect;

        public static FPSCounter FPS;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = _SCREEN_WIDTH;
            graphics.PreferredBackBufferHeight = _SCREEN_HEIGHT;

            Window.Title = "Tetrangle v0.1";

            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {            
            RandomManager.Initialize();
            GameInfo.Initialize();
            GameInfo.SetNumberOfPlayers(2, 0);

            // Computed before base.Initialize, so ViewportRect and FPS already exist when XNA's
            // base Initialize runs LoadContent and the states are constructed.
            ViewportRect = GetTitleSafeArea(this.GraphicsDevice, 0.85f);
            
            FPS = new FPSCounter(new Vector2(ViewportRect.X + 4, ViewportRect.Y + 4));

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            TextureManager.LoadTextures(Content);
            SoundManager.LoadSounds(Content);

            m_StateManager = new GameStateManager(this, Content, graphics);
            m_StateManager.m_States.Add(GameStates.Splash, new SplashScreenState(this));
            m_StateManager.m_States.Add(GameStates.Menu, new MenuState(this));
            m_StateManager.m_States.Add(GameStates.Tutorial, new TutorialState(this));
            m_StateManager.m_States.Add(GameStates.Play, new PlayState(this));
            m_StateManager.m_States.Add(GameStates.Pause, new PauseState(this));
            m_StateManager.m_States.Add(GameStates.GameOver, new GameOverState(this));
            // Starts on the menu; the splash state is registered but not selected here.
            m_StateManager.m_CurrentState = GameStates.Menu;
        }

        protected override void UnloadContent()
        {           
        }

        public void CheckAround(int counter)
        {

        }

        protected override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Input is polled before the state update so the active state reads this frame's
            // button states.
            InputManager.Update(elapsed);
            m_StateManager.Update(elapsed);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // The current state draws first; the bars below then cover anything it drew outside
            // the safe area.
            m_StateManager.Draw(1f);

            spriteBatch.Begin();
            // The four bars are top, left, bottom and right. The bottom and right bars reuse the
            // top and left margins, which matches the centred rectangle GetTitleSafeArea returns.
            spriteBatch.Draw(TextureManager.m_White, new Rectangle(0, 0, _SCREEN_WIDTH, ViewportRect.Y), Color.Gray);
            spriteBatch.Draw(TextureManager.m_White, new Rectangle(0, 0, ViewportRect.X, _SCREEN_HEIGHT), Color.Gray);
            spriteBatch.Draw(TextureManager.m_White, new Rectangle(0, _SCREEN_HEIGHT - ViewportRect.Y, _SCREEN_WIDTH, ViewportRect.Y), Color.Gray);
            spriteBatch.Draw(TextureManager.m_White, new Rectangle(_SCREEN_WIDTH - ViewportRect.X, 0, ViewportRect.X, _SCREEN_HEIGHT), Color.Gray);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Set up percent visible on TV 
        /// </summary>
        public static Rectangle GetTitleSafeArea(GraphicsDevice graphicsDevice, float percent)
        {
            // Shrinks the viewport to percent of its size and centres it: border is half the
            // leftover fraction, so 0.85 on 1280x720 gives a margin of about 96 by 54 pixels and
            // an area of roughly 1088x612. The (int) casts truncate, so float rounding can lose a
            // pixel. The viewport's own X and Y are replaced rather than offset.
            Rectangle result = new Rectangle(graphicsDevice.Viewport.X, graphicsDevice.Viewport.Y,
                                                graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height);
            float border = (1f - percent) * 0.5f;

            result.X = (int)(border * result.Width);
            result.Y = (int)(border * result.Height);

            result.Width = (int)(percent * result.Width);
            result.Height = (int)(percent * result.Height);

            return result;
        }
    }
}
