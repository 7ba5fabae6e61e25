using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    class AIObject : PlayerObject
    {
        // 定数
        public const int m_RandMax = 2;
        /// <summary>
        /// Exclusive bound for the turn draw in movePlayer: a turn happens only when Next(0, 8)
        /// returns 0, one chance in eight. m_RandMax above likewise makes the act/skip draws either
        /// 0 or 1.
        /// </summary>
        public const int m_TurnRandMax = 8;

        // 方向
        protected enum Directions
        {
            /// <summary>
            /// The values 0–3 (Left, Right, Up, Down) match the integer codes PlayerObject stores
            /// in m_Direction, which lets the To* overrides compare m_Direction with a cast of this
            /// enum.
            /// </summary>
            Left,
            Right,
            Up,
            Down
        }

        /// <summary>
        /// Each name spells its four directions in order, and its integer value is the row index
        /// into m_NextDirs, so the table rows must stay in the same order as these members.
        /// </summary>
        protected enum Patterns
        {
            URDL,
            ULDR,
            RULD,
            RDLU,
            DRUL,
            DLUR,
            LURD,
            LDRU
        }

        // 人工知能が軌道を曲がるときどっちに曲がっていくか率
        protected Directions[,] m_NextDirs;

        // 乱数ジェネレータ
        public static Random m_random = new Random();

        // ゲームエリア
        public static Rectangle m_GameArea;
        /// <summary>
        /// The value the next act/skip draw must equal for movePlayer to act; it starts at 0 and is
        /// drawn again each time the AI acts.
        /// </summary>
        public int m_NextVal;

        // 今の向き
        protected Directions m_Dir;

        // 今のパターン
        protected Patterns m_curPattern;

        // 今軌道の何ステップ目か
        protected int m_CurStep;

        // 今線の長さはどうか
        protected float m_LineLength;

        protected float m_LastMoved;

        // AIObjectのコンストラクタ
        public AIObject(
            Texture2D tex,
            Vector2 pos,
            float scale,
            float rotation,
            Color colour,
            float layer,
            int index,
            Color pointColour
        )
            : base( tex, pos, scale, rotation, colour, layer, Vector2.Zero, index, pointColour )
        {
            // パターンの名前の順に曲がる
            m_NextDirs = new Directions[,]
            {
                { Directions.Up, Directions.Right, Directions.Down, Directions.Left },     // URDL
                { Directions.Up, Directions.Left, Directions.Down, Directions.Right },     // ULDR
                { Directions.Right, Directions.Up, Directions.Left, Directions.Down },     // RULD
                { Directions.Right, Directions.Down, Directions.Left, Directions.Up },     // RDLU
                { Directions.Down, Directions.Right, Directions.Up, Directions.Left },     // DRUL
                { Directions.Down, Directions.Left, Directions.Up, Directions.Right },     // DLUR
                { Directions.Left, Directions.Up, Directions.Right, Directions.Down },     // LURD
                { Directions.Left, Directions.Down, Directions.Right, Directions.Up }      // LDRU
            };
        }

        // ターンポイントのクリア
        public override void ClearTurns()
        {
            // Leaving turning mode makes the next acting movePlayer call pick a fresh random
            // direction and pattern instead of continuing the old sequence.
            m_IsTurning = false;
            m_CurStep = 0;
            base.ClearTurns();
        }

        // 向いてる方向が変わったか確認、ターン座標を記録
        public override void CheckDirectionChange()
        {
            // Unlike the base version, a heading change is recorded only while moving, so a change
            // made while the boundary clamp in update has zeroed the velocity leaves
            // m_PrevDirection behind and is recorded on a later frame once the AI moves.
            if ( m_PrevDirection != m_Direction && m_Velocity != Vector2.Zero )
            {
                m_TurnPoints.Add( m_Position );
                m_PrevDirection = m_Direction;
            }
        }

        // AIの移動
        public override void movePlayer()
        {
            // ２フレームに一回移動を判定
            int num = m_random.Next( 0, m_RandMax );
            // Acts only when this draw matches m_NextVal, so about half the calls do anything;
            // skipped calls leave m_Velocity as it was, and the AI keeps moving the same way.
            if( num == m_NextVal )
            {
                // 次のフレームの情報を作っておく
                m_NextVal = m_random.Next( 0, m_RandMax );

                // 曲がるタームでないかどうか判定
                if( !m_IsTurning )
                {
                    // ランダムに進む
                    MoveRandom();

                    // パターン
                    CheckPattern();

                    // 軌道を曲がるタームに変更
                    StartTurn();
                }
                else
                {
                    // 軌道を曲がるにはランダムを引かなければならないが、AIに対して難しすぎるので８分の１にしている
                    num = m_random.Next( 0, m_TurnRandMax );
                    // Turn only changes m_Dir; the new heading takes effect on a later call that
                    // reaches MoveStraight, so the current velocity carries on until then.
                    if( num == 0 )
                    {
                        // 曲がる
                        Turn();
                    }
                    else
                    {
                        // 曲がらずに直進
                        MoveStraight();

                        // 画面の画角の外に出るかどうかの確認
                        CheckReverse();
                    }
                }
            }
        }

        // 軌道を曲がるターンをイネーブルに
        protected void StartTurn()
        {
            // Step 0 is the first entry of a pattern, which CheckPattern always makes equal to the
            // current m_Dir, so entering turning mode keeps the current heading.
            m_IsTurning = true;
            m_CurStep = 0;
            m_LineLength = 0;
            m_LastMoved = 0;
        }

        // 軌道を曲がる
        protected void Turn()
        {
            // Moves one step along the current row; once the step reaches 4, the row length, it
            // restarts at step 0 with a pattern chosen from the direction just finished. Example:
            // in URDL step 3 is Left, so the next Turn picks LURD or LDRU and m_Dir stays Left.
            m_CurStep++;
            if( m_CurStep >= m_NextDirs.GetLength( 1 ) )
            {
                StartTurn();
                CheckPattern();
            }
            m_Dir = m_NextDirs[(int)m_curPattern, m_CurStep];
        }

        // 直進
        protected void MoveStraight()
        {
            // Issues the move for m_Dir again on each acting call, which also rebuilds m_Velocity
            // from the current m_velocityFloat.
            switch( m_Dir )
            {
                case Directions.Left:
                    ToLeft();
                    break;
                case Directions.Right:
                    ToRight();
                    break;
                case Directions.Up:
                    ToUp();
                    break;
                case Directions.Down:
                    ToDown();
                    break;
            }
        }

        // ランダムに直進
        protected void MoveRandom()
        {
            // Next(0, 4) gives 0–3 with equal chance. A pick opposite the current heading is
            // stopped by the base reversal check, leaving the AI still for that call and m_Dir on
            // its old value.
            int num = m_random.Next( 0, 4 );
            switch( num )
            {
                case 0:
                    ToRight();
                    break;
                case 1:
                    ToLeft();
                    break;
                case 2:
                    ToUp();
                    break;
                case 3:
                    ToDown();
                    break;
            }
        }

        // 画面の画角の外に出るのか
        protected void CheckReverse()
        {
            // X軸壁衝突判定
            if( m_Position.X >= (m_GameArea.Width + m_GameArea.X) )
            {
                // The step is clamped to the last column (3) so the table lookup stays in range.
                // If the current pattern entry points right, into this wall, or the step is past
                // the end, the sequence is dropped: a random direction is chosen and a new pattern
                // begins from it. Otherwise Turn moves to the next entry, which in every row is
                // perpendicular to the one before it.
                int num = m_CurStep;
                if( num >= m_NextDirs.GetLength( 1 ) )
                {
                    num = m_NextDirs.GetLength( 1 ) - 1;
                }
                if( m_NextDirs[(int)m_curPattern, num] == Directions.Right ||
                    m_CurStep >= m_NextDirs.GetLength( 1 ) )
                {
                    MoveRandom();
                    StartTurn();
                    CheckPattern();
                }
                else
                {
                    Turn();
                }
            }
            // Same rule for the left edge, here with the column clamped by the literal 3.
            if( m_Position.X <= m_GameArea.X )
            {
                int num = m_CurStep;
                if( num > 3 )
                {
                    num = 3;
                }
                if( m_NextDirs[(int)m_curPattern, num] == Directions.Left ||
                    m_CurStep >= m_NextDirs.GetLength( 1 ) )
                {
                    MoveRandom();
                    StartTurn();
                    CheckPattern();
                }
                else
                {
                    Turn();
                }
            }

            // Y軸壁衝突判定
            if (m_Position.Y >= (m_GameArea.Height + m_GameArea.Y))
            {
                // Same rule for the bottom edge, abandoning the pattern when its current entry
                // points down.
                int num = m_CurStep;
                if( num > 3 )
                {
                    num = 3;
                }
                if( m_NextDirs[(int)m_curPattern, num] == Directions.Down ||
                    m_CurStep >= m_NextDirs.GetLength( 1 ) )
                {
                    MoveRandom();
                    StartTurn();
                    CheckPattern();
                }
                else
                {
                    Turn();
                }
            }

            // Same rule for the top edge, abandoning the pattern when its current entry points up.
            if( m_Position.Y <= m_GameArea.Y )
            {
                int num = m_CurStep;
                if( num > 3 )
                {
                    num = 3;
                }
                if( m_NextDirs[(int)m_curPattern, num] == Directions.Up ||
                    m_CurStep >= m_NextDirs.GetLength( 1 ) )
                {
                    MoveRandom();
                    StartTurn();
                    CheckPattern();
                }
                else
                {
                    Turn();
                }
                m_Position.Y = 4;
            }
        }

        // 軌道を曲がる方向を決める
        protected void CheckPattern()
        {
            // Chooses, with equal chance, one of the two patterns whose first entry is the current
            // m_Dir, so step 0 continues the heading; Right is the fall-through case.
            int num = m_random.Next( 0, 2 );
            if( m_Dir == Directions.Down )
            {
                if( num == 1 )
                {
                    m_curPattern = Patterns.DLUR;
                }
                else
                {
                    m_curPattern = Patterns.DRUL;
                }
            }
            else if( m_Dir == Directions.Up )
            {
                if( num == 1 )
                {
                    m_curPattern = Patterns.ULDR;
                }
                else
                {
                    m_curPattern = Patterns.URDL;
                }
            }
            else if( m_Dir == Directions.Left )
            {
                if( num == 1 )
                {
                    m_curPattern = Patterns.LDRU;
                }
                else
                {
                    m_curPattern = Patterns.LURD;
                }
            }
            else
            {
                if( num == 1 )
                {
                    m_curPattern = Patterns.RDLU;
                }
                else
                {
                    m_curPattern = Patterns.RULD;
                }
            }
        }

        // DOWNの移動をオーバーライドしてる
        public override void ToDown()
        {
            // m_Dir changes only for a perpendicular move or while m_Direction is still -1. A
            // same-direction call needs no change, and a reversal is stopped by the base method,
            // so that attempt leaves m_Dir on the old heading.
            if( m_Direction != (int)Directions.Up && m_Direction != (int)Directions.Down )
            {
                m_Dir = Directions.Down;
            }
            base.ToDown();
        }
        
		// LEFTの移動をオーバーライドしてる
        public override void ToLeft()
        {
            if( m_Direction != (int)Directions.Right && m_Direction != (int)Directions.Left )
            {
                m_Dir = Directions.Left;
            }
            base.ToLeft();
        }
        
		// RIGHTの移動をオーバーライドしてる
        public override void ToRight()
        {
            if( m_Direction != (int)Directions.Left && m_Direction != (int)Directions.Right )
            {
                m_Dir = Directions.Right;
            }
            base.ToRight();
        }
        
		// UPの移動をオーバーライドしてる
        public override void ToUp()
        {
            if( m_Direction != (int)Directions.Down && m_Direction != (int)Directions.Up )
            {
                m_Dir = Directions.Up;
            }
            base.ToUp();
        }
    }
}
