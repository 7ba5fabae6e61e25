/*
 * Moves a player piece each frame from gamepad or keyboard input and records the positions where
 * its heading changes. update runs the speed-up countdown, asks movePlayer for input unless the
 * object is scripted, zeroes any velocity component that would carry the sprite past the boundary,
 * records a turn point and then applies the velocity. The To* methods turn input into a velocity
 * and a direction code (0 left, 1 right, 2 up, 3 down, -1 before any move) and refuse a direct
 * reversal.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    class PlayerObject : GameObject
    {
        // 1秒間60フレーム　で、　60f移動する長さ
        private const float m_constVelocity = 4.0f;

        public Vector2 m_Velocity;                              // この値ベクトルを足して、違う座標に移動
        public int m_Index;
        public Vector2 m_PrevPosition;
        public int m_Direction;                                   // プレイヤーの今向いている方向
        public int m_PrevDirection;                               // 前向いていた方向
        /// <summary>
        /// The speed the To* methods use to build m_Velocity, so a changed speed takes effect only
        /// on the next To* call.
        /// </summary>
        public float m_velocityFloat;
        /// <summary>
        /// Counts the updates left at a raised speed; update decrements it once per call.
        /// </summary>
        public float m_speedUpTimer;
        public List<Vector2> m_TurnPoints;                       // 線を曲がる座標が格納または格納されてる確認をするためのリスト
        public Color m_PtColour;                                // 線分終了点を表示するプレイヤーの色
        public bool m_IsTurning;

        //　視界を持つ
        private static Rectangle m_ViewRect;                     // 視界の長方形領域, ゲームエリアの半分

        // シナリオ中かどタームか
        public bool m_Scripted;

        // コントローラーのインデックスを探す
        public PlayerIndex m_Controller;

        public PlayerObject() { }

        // playerObjectのコンストラクタ
        public PlayerObject(
            Texture2D tex,
            Vector2 pos,
            float scale,
            float rotation,
            Color colour,
            float layer,
            Vector2 velocity,
            int index,
            Color pointColour
        )
            : base( tex, pos, scale, rotation, colour, layer )
        {
            m_Velocity = velocity;                                  // 速度
            m_PrevPosition = Vector2.Zero;
            m_Index = index;
            // -1 matches none of the four direction codes, so no first move is blocked as a
            // reversal, and because both fields start equal no turn point is recorded until the
            // first move sets m_Direction.
            m_Direction = -1;                                       // ダメ治療
            m_PrevDirection = -1;                                   // ダメ治療
            m_TurnPoints = new List<Vector2>();
            m_velocityFloat = m_constVelocity;
            m_speedUpTimer = 0;
            m_PtColour = pointColour;
            m_IsTurning = false;
            m_Scripted = false;                                     // シナリオモードは着なので、フルにすると自分じゃ動けない
        }

        // playerObjectのコンストラクタ
        public PlayerObject(
            Texture2D tex,
            Vector2 pos,
            float scale,
            float rotation,
            Color colour,
            float layer,
            Vector2 velocity,
            int index,
            Color pointColour,
            PlayerIndex playerIndex
        )
            : base( tex, pos, scale, rotation, colour, layer )
        {
            m_Velocity = velocity;                                  // 速度
            m_PrevPosition = Vector2.Zero;
            m_Index = index;
            m_Direction = -1;                                       // ダメ治療
            m_PrevDirection = -1;                                   // ダメ治療
            m_TurnPoints = new List<Vector2>();
            m_velocityFloat = m_constVelocity;
            m_speedUpTimer = 0;
            m_PtColour = pointColour;
            m_IsTurning = false;
            m_Scripted = false;                                     // シナリオモードは着なので、フルにすると自分じゃ動けない
            // Only this constructor sets m_Controller; the other one leaves it at its default,
            // PlayerIndex.One.
            m_Controller = playerIndex;
        }

        //オーバーライド可
        public virtual void update( Rectangle boundary )
        {
            // スピードが上がってる時間をカウントしてる　　speedUpTimerが0でスピードは基準速度
            if ( m_speedUpTimer == 0 )
            {
                // The timer is only decremented while it is non-zero, so it stops at 0 here and
                // does not go negative.
                m_velocityFloat = m_constVelocity;
            }
            else
            {
                m_speedUpTimer--;
            }
            if ( !m_Scripted )                         // シナリオモード中かどうかの判定
            {
                movePlayer();
            }

            // The checks below treat m_Position as the centre and m_Origin as half the size.
            // Example: X 100, origin 16, velocity -4 and boundary X 90 give 100 - 4 - 16 = 80 <
            // 90, so only the X velocity is zeroed and the piece stops at the edge instead of
            // crossing it.
            Vector2 pos = m_Position;                  // pos もし参照型だと、pos = m_Position　でmをいじるとpo らしい、今は値型
            // 画面外の時速度０　基本動かないように短絡回路を設定
            // ぱっと見ソースは見にくいとは思うけど、計算上大きさが中心座標なので、マイナス、プラスがつく
            if ( pos.X + m_Velocity.X - m_Origin.X < boundary.X
            || pos.X + m_Velocity.X + m_Origin.X >= boundary.X + boundary.Width )
            {
                m_Velocity.X = 0;
            }

            if ( pos.Y + m_Velocity.Y - m_Origin.Y < boundary.Y
            || pos.Y + m_Velocity.Y + m_Origin.Y >= boundary.Y + boundary.Height )
            {
                m_Velocity.Y = 0;
            }

            // Runs after the clamp so overrides that check the velocity see this frame's final
            // value, and before the move so the recorded point is where the turn began.
            CheckDirectionChange();

            //　前の座標だよ
            m_PrevPosition = m_Position;

            m_Position += m_Velocity;               // 速度ベクトルを足して違う座標に移動させる
        }

        // 移動停止
        public virtual void StopMove()
        {
            m_Velocity = Vector2.Zero;
        }

        // ターンポイントのクリア
        public virtual void ClearTurns()
        {
            m_TurnPoints.Clear();
        }

        // 向いてる方向が変わったか確認、ターン座標を記録
        public virtual void CheckDirectionChange()
        {
            // Compares direction codes rather than vectors, so a point is added once per heading
            // change and holding one direction adds nothing.
            if ( m_PrevDirection != m_Direction )
            {
                m_TurnPoints.Add( m_Position );
                m_PrevDirection = m_Direction;
            }
        }

        // 左を押してる時
        public virtual void ToLeft()
        {
            m_Velocity = new Vector2( -m_velocityFloat, 0 );
            if ( m_Direction == 1 )              // 　引き返し防止
            {
                m_Velocity = Vector2.Zero;
                return;
            }
            if ( m_Direction != 0 )
                m_Direction = 0;
        }

        // 右を押してる時
        public virtual void ToRight()
        {
            m_Velocity = new Vector2( m_velocityFloat, 0 );
            if ( m_Direction == 0 )              // 　引き返し防止
            {
                m_Velocity = Vector2.Zero;
                return;
            }
            if ( m_Direction != 1 )
                m_Direction = 1;
        }

        // 上を押してる時
        public virtual void ToUp()
        {
            m_Velocity = new Vector2( 0, -m_velocityFloat );
			if (m_Direction == 3)               // 　引き返し防止
            {
                m_Velocity = Vector2.Zero;
                return;
            }
            if (m_Direction != 2)
                m_Direction = 2;
        }

        // 下を押してる時
        public virtual void ToDown()
        {
            m_Velocity = new Vector2( 0, m_velocityFloat );
			if (m_Direction == 2)               // 　引き返し防止
            {
                m_Velocity = Vector2.Zero;
                return;
            }
            if (m_Direction != 3)
                m_Direction = 3;
        }

        // プレイヤーの移動
        public virtual void movePlayer()
        {
            int index = (int)m_Controller;
            bool neutral = false;
            // Dead zone of 0.3 on both stick axes: a centred stick clears the velocity. The four
            // checks below are separate ifs, so when several inputs are held the last call wins,
            // down over up over right over left.
            if (InputManager.m_PadState[index].ThumbSticks.Left.Y < 0.3 && InputManager.m_PadState[index].ThumbSticks.Left.X < 0.3 && InputManager.m_PadState[index].ThumbSticks.Left.X > -0.3 && InputManager.m_PadState[index].ThumbSticks.Left.Y > -0.3)
            {
                m_Velocity = Vector2.Zero;
                neutral = false;
            }
            if ( InputManager.m_PadState[index].ThumbSticks.Left.X < -0.3
            ||   InputManager.IsDown( m_Controller , Buttons.DPadLeft )
            )
            {
                ToLeft();
                neutral = true;
            }
            if ( InputManager.m_PadState[index].ThumbSticks.Left.X > 0.3
            || InputManager.IsDown( m_Controller, Buttons.DPadRight )
            )

            {
                ToRight();
                neutral = true;
            }
            if ( InputManager.m_PadState[index].ThumbSticks.Left.Y > 0.3
            || InputManager.IsDown( m_Controller, Buttons.DPadUp )
            )
            {
                ToUp();
                neutral = true;
            }
            if ( InputManager.m_PadState[index].ThumbSticks.Left.Y < -0.3
            || InputManager.IsDown( m_Controller , Buttons.DPadDown)
            )
            {
                ToDown();
                neutral = true;
            }
            // neutral is true only when some pad direction was applied; otherwise the keyboard
            // layout for m_Index is read, so pad input takes priority over keys.
            if (neutral == false)
                KeyMove();
        }

        protected void KeyMove()
        {
            // Player numbers start at 1: index 1 uses the arrow keys, 2 uses WASD, 3 uses IJKL,
            // and 4 uses the number keys 1, 3, 2, 4 for left, right, up and down. In each layout
            // the else-if chain ranks left over right, up and down, and holding no key stops the
            // piece; an index outside 1–4 reads no keys.
            int num = 1;
            // 左を押してる時
            if ( m_Index == num )
            {
                if ( InputManager.IsDown( Keys.Left ) )
                {
                    ToLeft();
                }
                else if ( InputManager.IsDown( Keys.Right ) )
                {
                    ToRight();
                }
                else if ( InputManager.IsDown( Keys.Up ) )
                {
                    ToUp();
                }
                else if ( InputManager.IsDown( Keys.Down ) )
                {
                    ToDown();
                }
				else
			        m_Velocity = Vector2.Zero;
            }
            // ２P
            else if ( m_Index == num + 1 )
            {
                if ( InputManager.IsDown( Keys.A ) )
                {
                    ToLeft();
                }
                else if ( InputManager.IsDown( Keys.D ) )
                {
                    ToRight();
                }
                else if ( InputManager.IsDown( Keys.W ) )
                {
                    ToUp();
                }
                else if ( InputManager.IsDown( Keys.S ) )
                {
                    ToDown();
                }
				else
			        m_Velocity = Vector2.Zero;
            }
            // ３P
            else if ( m_Index == num + 2 )
            {
                if ( InputManager.IsDown( Keys.J ) )
                {
                    ToLeft();
                }
                else if ( InputManager.IsDown( Keys.L ) )
                {
                    ToRight();
                }
                else if ( InputManager.IsDown( Keys.I ) )
                {
                    ToUp();
                }
                else if ( InputManager.IsDown( Keys.K ) )
                {
                    ToDown();
                }
				else
			        m_Velocity = Vector2.Zero;
            }
            // ４P
            else if ( m_Index == num + 3 )
            {
                if ( InputManager.IsDown( Keys.D1 ) )
                {
                    ToLeft();
                }
                else if ( InputManager.IsDown( Keys.D3 ) )
                {
                    ToRight();
                }
                else if ( InputManager.IsDown( Keys.D2 ) )
                {
                    ToUp();
                }
                else if ( InputManager.IsDown( Keys.D4 ) )
                {
                    ToDown();
                }
				else
			        m_Velocity = Vector2.Zero;
            }
        }
    }
}
