/*
 * Measures frames per second by counting Draw calls and latching that count once per second of
 * game time in Update, then draws it as white text with a black shadow. The enabled flag is
 * static, so Enable and Disable switch every instance at once.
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
    public class FPSCounter
    {
        // フレームレート表示位置
        private Vector2 _position;
        /// <summary>
        /// Shared by all instances; while false, neither Update nor Draw changes any counter.
        /// </summary>
        private static bool _enabled = true;
        private int _frameRate;
        private int _framecounter;
        private TimeSpan _elapsedTime = TimeSpan.Zero;

        public FPSCounter( Vector2 pos )
        {
            _position = pos;
        }

        // 描画表示
        public static void Enable()
        {
            _enabled = true;
        }

        // 非表示
        public static void Disable()
        {
            _enabled = false;
        }

        public void Update( GameTime gameTime )
        {
            if ( _enabled )
            {
                _elapsedTime += gameTime.ElapsedGameTime;

                // The test is strictly greater, and only one second is removed, so the remainder
                // carries over: 1.02s leaves 0.02s toward the next window.
                if ( _elapsedTime > TimeSpan.FromSeconds( 1 ) )
                {
                    _elapsedTime -= TimeSpan.FromSeconds( 1 );
                    _frameRate = _framecounter;
                    _framecounter = 0;
                }
            }
        }

        public void Draw( SpriteBatch sp, SpriteFont font )
        {
            if ( _enabled )
            {
                // Frames are counted here, so the figure reflects Draw calls rather than Update
                // calls.
                _framecounter++;
                string vFPS = string.Format( "FPS: {0}", _frameRate );

                // 座標 _position + (1,1) の場所に黒色で描画する
                sp.DrawString( font, vFPS, _position + new Vector2( 1 ), Color.Black );
                // Drawn after the shadow so the white text sits on top of it.
                sp.DrawString( font, vFPS, _position, Color.White );
            }
        }
    }
}
