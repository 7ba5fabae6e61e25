/*
 * Shows a splash image that fades in, fades out and then hands control to the menu state. Update
 * advances a timer by the frame delta and steps the tint's alpha, and Draw renders one texture
 * with that tint.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    class SplashScreenState : GameState
    {
        public const float _START_FADE = 3.0f;
        public const float _TO_MENU_TIME = 6.0f;

        public float m_Timer;
        public float m_ColCounter;
        public Color m_Colour;

        public SplashScreenState( Game game ) : base( game )
        {
            m_Timer = 0.0f;
            m_ColCounter = 0.0f;
            m_Colour = new Color( 255, 255 , 255, 0 );
        }

        public override void Initialize() { }
        public override void ShutDown() { }

        public override void Update( float delta )
        {
            m_Timer += delta;

            if (m_Timer >= _START_FADE)
            {
                // Alpha is a byte, so these int comparisons stop it at 0 or 255 instead of letting
                // it wrap. At 2 per update a fade-in from 0 takes 128 updates: 254, then capped at
                // 255.
                if (m_Colour.A - 2 < 0)
                {
                    m_Colour.A = 0;
                }
                else
                {
                    m_Colour.A -= 2;
                }
            }
            else if( m_Colour.A + 2 > 255 )
            {
                m_Colour.A = 255;
            }
            else
            {
                m_Colour.A += 2;
            }

            // Checked on every update, so ChangeState is called from the first update where the
            // timer has reached 6 seconds.
            if (m_Timer >= _TO_MENU_TIME)
            {
                manager.ChangeState(GameStates.Menu);
            }
        }

        public override void Draw( float delta )
        {
            spriteBatch.Begin();
            
            spriteBatch.Draw(
                    TextureManager.m_Blocks[0],
                    new Rectangle(300, 300, 300, 300),
                    m_Colour
                );

			spriteBatch.End();
        }
    }
}
