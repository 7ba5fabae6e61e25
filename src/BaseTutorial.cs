using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tetrangle
{
    abstract class BaseTutorial
    {
        public static PlayerObject[] Players;
        public static SpriteFont TextFont;
        public static Rectangle Bounds;
        public static Rectangle GameArea;
        public static Rectangle WinBound;

        protected TutorialState m_Owner;

        /// <summary>
        /// true while this tutorial keeps the players still
        /// </summary>
        public bool m_PauseGame;

        protected float m_Timer;

        protected string m_Text;
        protected Vector2 m_TextPos;
        protected float m_TextWait;     // time between two characters
        protected bool m_TextEnd;       // all of m_Text shows

        int m_TextLength;               // characters shown so far
        float m_TextTimer;

        public BaseTutorial(TutorialState owner)
        {
            m_Owner = owner;
            m_PauseGame = false;
            m_Timer = 0.0f;
            m_Text = "";
            ResetText();
        }

        public abstract void Update(float delta);
        public abstract void Draw(SpriteBatch sp);

        /// <summary>
        /// Brings the text out a character at a time
        /// </summary>
        public void UpdateText(float delta)
        {
            if (m_TextEnd)
            {
                return;
            }

            m_TextTimer += delta;
            if (m_TextTimer >= m_TextWait)
            {
                m_TextTimer = 0.0f;
                m_TextLength++;
            }

            if (m_TextLength >= m_Text.Length)
            {
                m_TextLength = m_Text.Length;
                m_TextEnd = true;
            }
        }

        public void ResetText()
        {
            m_TextLength = 0;
            m_TextTimer = 0.0f;
            m_TextEnd = false;
        }

        /// <summary>
        /// Draws the window and the text shown so far, inside the caller's Begin/End
        /// </summary>
        public void DrawText(SpriteBatch sp)
        {
            sp.Draw(TextureManager.m_Window, WinBound, Color.White);
            sp.DrawString(TextFont, m_Text.Substring(0, m_TextLength), m_TextPos, Color.White);
        }

        public bool AWasPressed()
        {
            return InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.A) || InputManager.IsPressed(Keys.Enter);
        }
    }
}
