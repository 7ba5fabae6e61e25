/*
 * A GameObject that also holds a screen rectangle, so DrawRect can stretch its texture over that
 * rectangle instead of placing it by position and scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tetrangle
{
    class HudObject : GameObject
    {
        public Rectangle m_TexRect; // Where the texture is drawn on screen

        public HudObject() { }

        /// <summary>
        /// Only this constructor sets m_TexRect; objects built by the other two keep Rectangle's
        /// all-zero default until the field is assigned.
        /// </summary>
        public HudObject(Texture2D tex, Vector2 pos, float scale, float rotation,
                         Color colour, float layer, Rectangle texRect)
            : base(tex, pos, scale, rotation, colour, layer)
        {
            m_TexRect = texRect;
        }

        public HudObject(Texture2D tex, Vector2 pos, Vector2 origin, float scale,
                         float rotation, Color colour, float layer)
            : base(tex, pos, origin, scale, rotation, colour, layer)
        {
        }

        // Draws the texture over m_TexRect, inside the caller's Begin/End
        public void DrawRect(SpriteBatch sp)
        {
            // A null source rectangle draws the whole texture, and with a zero origin any rotation
            // turns it about the rectangle's top-left corner.
            sp.Draw(m_Texture, m_TexRect, null, m_Colour, m_Rotation, Vector2.Zero, SpriteEffects.None, m_Layer);
        }
    }
}
