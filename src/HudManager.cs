using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tetrangle
{
    /// <summary>
    /// Holds one ProgressRegion per player. GetInstance builds it once from GameInfo, and Restart
    /// rebuilds the regions in place.
    /// </summary>
    class HudManager
    {
        private const float m_DefScale = 0.75f; //Default scale for blocks
        private const float m_BlkScalar = 0.25f; //The ratio of total score

        public int m_NumPlayers;
        public int m_FinPlayer; // Index of player that triggered Game Over.
        public const int _TOP_BONUS = 100;
        private const int m_MaxMul = 3;
         
        public ProgressRegion[] m_ProgressRegions; // Section on the right-hand side that tracks progress.

        // Constructor for Singleton - creates progressRegion objs for each player
        private static HudManager m_Instance;
        /// <summary>
        /// numOfPlayers must be at least 1, because each region's x step divides _MAX_WIDTH by
        /// m_NumPlayers.
        /// </summary>
        public HudManager(int numOfPlayers, Rectangle gameArea) // GameArea is relevant in case
        {                                                 //          of nonstandard resolution
            m_NumPlayers = numOfPlayers;
            m_FinPlayer = -1;
            // Change the Max with of progressRegion according to number of players
            ProgressRegion._numOfPlayers = numOfPlayers;

            // The static count above must be set before any region is built, since the
            // ProgressRegion constructor sizes its bound with _MAX_WIDTH / _numOfPlayers.
            m_ProgressRegions = new ProgressRegion[numOfPlayers];

            int m_MaxMul = numOfPlayers; // Will never be more than maxPLayers.
            if (m_MaxMul > 3) { m_MaxMul = 3; }

            float scale = m_DefScale;

            // Set Progress Regions
            for (int i = 0; i < numOfPlayers; i++)
            {
                // Regions split the rightmost 400 px of the viewport into equal columns. With 2
                // players, a 1280 wide viewport and gameArea.X 0, they start at x 880 and 1080.
                // Integer division makes 3 players 133 px each.
                m_ProgressRegions[i] = new ProgressRegion(
                    TextureManager.m_ProgressRegion, // texture
                    (PlayerIndex)i, // PlayerIndex
                    new Vector2(gameArea.X + Game1.ViewportRect.Width - ProgressRegion._MAX_WIDTH + i * (ProgressRegion._MAX_WIDTH / m_NumPlayers),
                    gameArea.Y), // position
                    1, // scale
                    0, // rotation
                    Color.White, // colour
                    0.1f, // layer
                    scale); // blockScale)
            }
        }

        // Singleton getter
        public static HudManager GetInstance()
        {
            if (m_Instance == null)
            {
                // The player count and viewport are fixed on the first call. A later change to
                // GameInfo.NumberOfPlayers only applies through Restart.
                m_Instance = new HudManager(GameInfo.NumberOfPlayers, Game1.ViewportRect);
            }
            return m_Instance;
        }

        /// <summary>
        /// This drops every region's blocks, arrow speed and timed scale, and m_FinPlayer goes back
        /// to -1. _numOfPlayers is set before the loop for the same reason as in the constructor.
        /// </summary>
        public void Restart(Rectangle gameArea)
        {
            m_FinPlayer = -1;

            m_NumPlayers = GameInfo.NumberOfPlayers;
            ProgressRegion._numOfPlayers = GameInfo.NumberOfPlayers;
            m_ProgressRegions = new ProgressRegion[GameInfo.NumberOfPlayers];

            int m_MaxMul = GameInfo.NumberOfPlayers; // Will never be more than maxPLayers.
            if (m_MaxMul > 3) { m_MaxMul = 3; }

            float scale = m_DefScale;
            // Set Progress Regions
            for (int i = 0; i < GameInfo.NumberOfPlayers; i++)
            {
                m_ProgressRegions[i] = new ProgressRegion(
                    TextureManager.m_ProgressRegion, // texture
                    (PlayerIndex)i, // PlayerIndex
                    new Vector2(gameArea.X + Game1.ViewportRect.Width - ProgressRegion._MAX_WIDTH + i * (ProgressRegion._MAX_WIDTH / m_NumPlayers),
                    gameArea.Y), // position
                    1, // scale
                    0, // rotation
                    Color.White, // colour
                    0.1f, // layer
                    scale); // blockScale)
            }
        }

        public void Update(float delta)
        {
            for (int i = 0; i < m_ProgressRegions.Length; i++)
            {
                m_ProgressRegions[i].Update(delta);
                m_ProgressRegions[i].CheckProgress();
            }
        }
        // Add block to given player's hud -- for pos, give pixel
        public void AddBlock(int player, PlayerIndex controller, int texID, Vector2 leftTop,
                             Vector2 rightTop, float scale, bool vibrate)
        {

            // player indexes m_ProgressRegions and must be below the player count.
            m_ProgressRegions[player].AddBlock(texID, leftTop, rightTop);
            int lastblockindex = m_ProgressRegions[player].m_Blocks.Count - 1;
            float vibration = 0.3f;

            // For safety
            if (lastblockindex < 0) { lastblockindex = 0; }

            // Rumble grows with the new block's width + height, testing the largest threshold
            // first: above 750 gives 1.0, above 450 gives 0.75, above 300 gives 0.65, above 100
            // gives 0.55, otherwise 0.3. A 200x150 rect sums to 350 and gives 0.65. The rect is
            // already multiplied by the region's block scale, so the same piece rumbles less while
            // scaled down.
            if (m_ProgressRegions[player].m_Blocks[lastblockindex].m_TexRect.Width +
                m_ProgressRegions[player].m_Blocks[lastblockindex].m_TexRect.Height > 750)
            {
                vibration = 1.0f;
            }
            else if (m_ProgressRegions[player].m_Blocks[lastblockindex].m_TexRect.Width +
                m_ProgressRegions[player].m_Blocks[lastblockindex].m_TexRect.Height > 450)
            {
                vibration = 0.75f;
            }
            else if (m_ProgressRegions[player].m_Blocks[lastblockindex].m_TexRect.Width +
                m_ProgressRegions[player].m_Blocks[lastblockindex].m_TexRect.Height > 300)
            {
                vibration = 0.65f;
            }
            else if (m_ProgressRegions[player].m_Blocks[lastblockindex].m_TexRect.Width +
               m_ProgressRegions[player].m_Blocks[lastblockindex].m_TexRect.Height > 100)
            {
                vibration = 0.55f;
            }
            // Vibrate if block hits
            if (vibrate)
            {
                InputManager.SetVibration(controller, vibration, vibration, 0.35f);
            }
        }
        public void ScaleBlock(int i, float scale, float length)
        {
            m_ProgressRegions[i].ChangeScale(scale, length);
        }

        // go through all progressRegions and see if there is a player 
        // who reached near to the bottom
        public bool CheckGameOver()
        {
            // Regions are checked in index order, and the loop stops at the first one that reports
            // progress. Only that player gets _TOP_BONUS in a call.
            bool gameOver = false;
            // Find out who finished first, if any
            for (int i = 0; i < m_ProgressRegions.Length; i++)
            {
                if (m_ProgressRegions[i].CheckProgress())
                {
                    GameInfo.AddBonusScore(i, _TOP_BONUS);
                    gameOver = true;
                    break;
                }
            }
            return gameOver;
        }

        public void HandleGameOver()
        {
            for (int i = 0; i < m_NumPlayers; i++)
            {
                // Each player's score is overwritten with that region's volume. m_NumPlayers and
                // the array length are always set together.
                GameInfo.SetScore(i, m_ProgressRegions[i].CheckVolume());
            }
        }

        public void Draw(SpriteBatch sp)
        {
            // This opens and closes its own batch, so the caller must not be inside Begin/End.
            sp.Begin();
            for (int i = 0; i < m_ProgressRegions.Length; i++ )
            {
                m_ProgressRegions[i].Draw(sp);
            }
            sp.End();
        }
    }
}
