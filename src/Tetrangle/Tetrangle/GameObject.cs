/*
 * Base drawable sprite. It holds a texture with position, origin, scale, rotation, tint and layer,
 * and draws itself inside its own SpriteBatch Begin/End pair. Update does nothing here and is left
 * for subclasses to override.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    class GameObject
    {
        public Texture2D m_Texture;             // 貼り付けるテクスチャ
        public Vector2 m_Position;              // 貼り付ける場所  ゲームオーブジェクトの中心座標
        public Vector2 m_Origin;                // 中心座標
        public float m_Scale;                   // 何倍で描画するか
        public Color m_Colour;                  // 貼り付ける色味
        public float m_Rotation;                // 回転度数
        public bool m_IsDead;
        public bool m_Active;                   // 動かすか
        public string m_Name;
        public float m_Layer;                   //　表示順層

        public GameObject()
        {
            m_Texture = null;
            m_Position = Vector2.Zero;
            m_Origin = Vector2.Zero;
            m_Scale = 1.0f;
            m_Rotation = 0.0f;
            m_Colour = Color.White;
            m_IsDead = false;
        }

        // userが入力：全てのデータ
        public GameObject(
            Texture2D tex,      // テクスチャファイル
            Vector2 pos,        // ポジション
            float scale,        // 大きさ
            float rotation,     // 回転度
            Color colour,       // 色
            float layer         // 表示順層
        )
        {
            m_Texture = tex;
            m_Position = pos;
            // Reads the texture size, so tex must not be null; the origin becomes the texture
            // centre, for example (16, 16) for a 32×32 texture.
            m_Origin = new Vector2( tex.Width * 0.5f, tex.Height * 0.5f );
            m_Scale = scale;
            m_Rotation = rotation;
            m_Colour = colour;
            m_IsDead = false;
            m_Layer = layer;
        }

        // userが入力：全てのデータ
        public GameObject(
            Texture2D tex,      // テクスチャファイル
            Vector2 pos,        // ポジション
            Vector2 origin,     // 回転中心点
            float scale,        // 大きさ
            float rotation,     // 回転度
            Color colour,       // 色
            float layer         // 表示順層
        )
        {
            m_Texture = tex;
            m_Position = pos;
            m_Origin = origin;
            m_Scale = scale;
            m_Rotation = rotation;
            m_Colour = colour;
            m_IsDead = false;
            m_Layer = layer;
        }

        public virtual void Update( float delta ) { }
        public virtual void Draw( SpriteBatch sp )
        {
            sp.Begin();
            // Drawing at m_Position + m_Origin with m_Origin as the rotation origin puts the
            // texture's top-left corner on m_Position at scale 1 with no rotation, while rotation
            // and scaling happen about the origin. With the default deferred sort mode, m_Layer
            // does not reorder sprites across these separate Begin/End calls.
            sp.Draw( m_Texture, m_Position + m_Origin, null, m_Colour, m_Rotation, m_Origin, m_Scale, SpriteEffects.None, m_Layer );
            sp.End();
        }
    }
}
