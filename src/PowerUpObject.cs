/*
 * A collectable GameObject identified by an index. CheckPowerUp reports that index when a given
 * rectangle fully covers the sprite. The other methods apply the power-up's effect, either to a
 * player's speed fields or, through HudManager, to that player's progress-region block scale.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tetrangle
{
    class PowerUpObject : GameObject
    {
        public int m_index;
        public PowerUpObject(Texture2D tex, Vector2 pos, float scale, float rotation,
                             Color colour, float layer, int index) : base(tex, pos, scale, rotation, colour,
                             layer)
        {
            m_index = index;
        }

        public int CheckPowerUp(Vector2 topLeft, Vector2 bottomRight)
        {
            // Corners are rounded before subtracting, so (10.4, 20.6) to (110.4, 120.2) gives x
            // 10, y 21, width 100 and height 99.
            Rectangle cutRect = new Rectangle((int)System.Math.Round(topLeft.X), (int)System.Math.Round(topLeft.Y),
                                            (int)(System.Math.Round(bottomRight.X) - System.Math.Round(topLeft.X)),
                                            (int)(System.Math.Round(bottomRight.Y) - System.Math.Round(topLeft.Y)));
            Rectangle powerUpRect = new Rectangle((int)System.Math.Round(m_Position.X), (int)System.Math.Round(m_Position.Y),
                                            m_Texture.Width, m_Texture.Height);

            // Contains needs the whole power-up inside the cut, not just an overlap; otherwise the
            // result is -1.
            if (cutRect.Contains(powerUpRect))
            {
                return m_index;
            }
            else { return -1; }

        }

        /// <summary>
        /// Sets the same timer value that SlowDown uses, so both effects last equally long.
        /// </summary>
        public void SpeedUp(PlayerObject player)
        {
            player.m_velocityFloat = 8;
            player.m_speedUpTimer = 180;
        }
        public void SlowDown(PlayerObject TargetPlayer)
        {
            TargetPlayer.m_velocityFloat = 1;
            TargetPlayer.m_speedUpTimer = 180;
        }

        public void DoubleScale(int playerIndex)
        {
            // Sets the player's block scale to 1.5 for 5 units of accumulated delta, after which
            // ProgressRegion.Update restores the default.
            HudManager.GetInstance().ScaleBlock(playerIndex, 1.50f, 5);
        }

        public void HalveScale(int playerIndex)
        {
            HudManager.GetInstance().ScaleBlock(playerIndex, 0.25f, 1);
        }
    }
}
