/*
 * Holds every texture and sprite font the game draws with in public static fields, so any code can
 * reach them without carrying a manager around. LoadTextures fills all of them by asset name from
 * a single ContentManager. Until it has run, every field is null, so it must be called before
 * anything draws.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Audio;

using Microsoft.Xna.Framework.Content;


using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Media;





namespace Tetrangle
{
    class TextureManager
    {
        public static Texture2D m_Window;
        /// <summary>
        /// Exactly four player textures, at indices 0 to 3, as built in LoadTextures.
        /// </summary>
        public static Texture2D[] m_PlayerTextures;
        public static Texture2D m_PointTexture;
        public static Texture2D m_ProgressRegion;
        public static Texture2D m_squareVert;
        public static Texture2D m_squareHor;
        public static Texture2D m_squareDiag;
        public static Texture2D m_WhiteBlock;
        /// <summary>
        /// Five block textures at indices 0 to 4, loaded from the Textures content subfolder.
        /// </summary>
        public static Texture2D[] m_Blocks;
        public static Texture2D m_Particle;
        public static Texture2D m_Particle2;
        public static Texture2D m_Arrow;
        public static Texture2D m_TopBar;
        public static SpriteFont m_SmallFont;
        public static SpriteFont m_Font;
        public static SpriteFont m_MidFont;
        public static SpriteFont m_LargeFont;
        public static SpriteFont m_ExLargeFont;
        public static Texture2D m_White;
        public static Texture2D m_MenuArrow;

        /// <summary>
        /// Each Load throws if its asset cannot be found, which stops the remaining loads and
        /// leaves the later fields null. Calling this again builds new arrays, but the
        /// ContentManager hands back its cached instance for each name it has already loaded.
        /// </summary>
        public static void LoadTextures(ContentManager content)
        {
            m_MenuArrow = content.Load<Texture2D>("menuArrow");
            m_White = content.Load<Texture2D>("white");

            m_Window = content.Load<Texture2D>("Window");
            m_Font = content.Load<SpriteFont>("Font");
            m_MidFont = content.Load<SpriteFont>("Mid");
            m_LargeFont = content.Load<SpriteFont>("Large");
            m_ExLargeFont = content.Load<SpriteFont>("ExLarge");

            m_SmallFont = content.Load<SpriteFont>("Small");

            // The array length must match the loads below. Index 0 takes the unnumbered asset
            // name, and the numbered names 2 to 4 fill indices 1 to 3.
            m_PlayerTextures = new Texture2D[4];
            m_PlayerTextures[0] = content.Load<Texture2D>("PlayerTexture");
            m_PlayerTextures[1] = content.Load<Texture2D>("PlayerTexture2");
            m_PlayerTextures[2] = content.Load<Texture2D>("PlayerTexture3");
            m_PlayerTextures[3] = content.Load<Texture2D>("PlayerTexture4");

            m_PointTexture = content.Load<Texture2D>("PointTexture");
            m_ProgressRegion = content.Load<Texture2D>("ProgressRegion");

            m_WhiteBlock = content.Load<Texture2D>("WhiteBlock");

            m_squareDiag = content.Load<Texture2D>("squarediag");
            m_squareHor = content.Load<Texture2D>("squarehor");
            m_squareVert = content.Load<Texture2D>("squarevert");
            m_TopBar = content.Load<Texture2D>("TopBar");

            m_Arrow = content.Load<Texture2D>("arrow");

            m_Particle = content.Load<Texture2D>("ParticleTexture");
            m_Particle2 = content.Load<Texture2D>("Particle2");

            m_Blocks = new Texture2D[5];

            m_Blocks[0] = content.Load<Texture2D>("Textures/texture1");
            m_Blocks[1] = content.Load<Texture2D>("Textures/texture2");
            m_Blocks[2] = content.Load<Texture2D>("Textures/texture3");
            m_Blocks[3] = content.Load<Texture2D>("Textures/texture4");
            m_Blocks[4] = content.Load<Texture2D>("Textures/texture5");
        }
    }
}
