/*
 * Keeps one grid point of the game area, recording for each of four players whether a trail or
 * cut-out space lies on it. A moving player's arrival goes through CheckPosition, which either
 * lays a trail segment here, clears the player's own mark when it comes back, or stops at another
 * trail running the same way. Reset returns the point to empty, and Draw renders the point with
 * its segment inside the caller's sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tetrangle
{
    // ゲームエリアの格子点　プレイヤーの跡と切り取られた空間を覚える
    class Point : GameObject
    {
        public int[] states;            // 1 = そのプレイヤーの跡か切り取られた空間がこの点にある
        public int[] lastNums;          // 跡に加えられた時の、そのプレイヤーの跡の長さ
        public bool completeShape;      // 切り取られた空間か
        public bool drawVert;           // 縦の跡か横の跡か
        public Vector2 m_posLine;       // 跡を描く座標

        public Point(
            Texture2D tex,
            Vector2 pos,
            float scale,
            float rotation,
            Color colour,
            float layer
        )
            : base( tex, pos, scale, rotation, colour, layer )
        {
            // Both arrays must exist before Reset runs, since Reset loops over states.Length.
            states = new int[4];
            lastNums = new int[4];
            Reset();
        }

        // 動いたプレイヤーがこの点に来た時に呼ばれる
        // 空いた点は跡になる、自分の跡に戻ると形を閉じる（印を外す）
        // 他のプレイヤーの跡を横切ると交差（印を付ける）、跡に沿って動くと遮られる（印を付けない）
        public void CheckPosition( Vector2 pos, Vector2 prevPos, int playerIndex, Color pointColour )
        {
            // playerIndex is 1-based, so it must be 1 to 4 to index the arrays.
            int index = playerIndex - 1;
            // Equal X means the step was vertical: pos (3,5) reached from prevPos (3,4) gives vert
            // true.
            bool vert = ( pos.X == prevPos.X );

            if ( pos == prevPos || completeShape )
            {
                return;
            }

            if ( states[index] == 1 )
            {
                states[index] = 0;
                return;
            }

            // Only a mark with the same orientation blocks. A crossing trail falls through, marks
            // the point too and overwrites drawVert with the newer direction.
            for ( int i = 0; i < states.Length; ++i )
            {
                if ( states[i] == 1 && drawVert == vert )
                {
                    return;
                }
            }

            states[index] = 1;
            drawVert = vert;
            m_Colour = pointColour;
            // For pos (3,5) and prevPos (3,4), the offset is (0,-0.5), so the segment sits halfway
            // back toward the previous point.
            m_posLine = m_Position + ( prevPos - pos ) * 0.5f;     // 前の点との間に描く
        }

        // 何もない点に戻す
        public void Reset()
        {
            for ( int i = 0; i < states.Length; ++i )
            {
                states[i] = 0;
                lastNums[i] = 0;
            }
            completeShape = false;
            drawVert = false;
            m_Colour = Color.White;
            m_posLine = m_Position;
        }

        // 呼ぶ側のBegin/Endの中で描く
        public override void Draw( SpriteBatch sp )
        {
            sp.Draw( m_Texture, m_Position, null, Color.White, m_Rotation, m_Origin, m_Scale, SpriteEffects.None, m_Layer );

            // The segment shows when the point is cut out or any player has marked it.
            if ( completeShape || states[0] + states[1] + states[2] + states[3] > 0 )
            {
                Texture2D line = drawVert ? TextureManager.m_squareVert : TextureManager.m_squareHor;
                sp.Draw( line, m_posLine, null, m_Colour, 0.0f, new Vector2( line.Width * 0.5f, line.Height * 0.5f ), 1.0f, SpriteEffects.None, m_Layer );
            }
        }
    }
}
