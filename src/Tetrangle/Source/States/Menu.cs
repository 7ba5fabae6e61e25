using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tetrangle
{
    /// <summary>
    /// A vertical list of items chosen with Up/Down and A or Enter
    /// </summary>
    class Menu
    {
        Texture2D m_Arrow;          //Drawn beside the current item
        Color m_SelectedColour;     //Colour of the current item
        Color m_NormalColour;       //Colour of the other items

        List<string> m_Items;
        List<Vector2> m_Positions;

        /// <summary>
        /// The item the arrow is on
        /// </summary>
        public int SelectedNumber { get; set; }

        /// <summary>
        /// True once the current item has been chosen
        /// </summary>
        public bool Selected { get; set; }

        public Menu(Texture2D arrow, Color selected, Color normal)
        {
            m_Arrow = arrow;
            m_SelectedColour = selected;
            m_NormalColour = normal;

            m_Items = new List<string>();
            m_Positions = new List<Vector2>();

            SelectedNumber = 0;
            Selected = false;
        }

        public void AddMenuItem(string text, Vector2 position)
        {
            m_Items.Add(text);
            m_Positions.Add(position);
        }

        /// <summary>
        /// Moves the arrow and chooses an item
        /// </summary>
        /// <param name="delta">Time per frame</param>
        /// <param name="controller">The pad that controls the menu</param>
        public void Update(float delta, PlayerIndex controller)
        {
            if (InputManager.IsPressed(controller, Buttons.DPadDown) ||
                InputManager.IsPressed(controller, Buttons.LeftThumbstickDown) ||
                InputManager.IsPressed(Keys.Down))
            {
                SelectedNumber = (SelectedNumber + 1) % m_Items.Count;
            }

            if (InputManager.IsPressed(controller, Buttons.DPadUp) ||
                InputManager.IsPressed(controller, Buttons.LeftThumbstickUp) ||
                InputManager.IsPressed(Keys.Up))
            {
                SelectedNumber = (SelectedNumber + m_Items.Count - 1) % m_Items.Count;
            }

            if (InputManager.IsPressed(controller, Buttons.A) ||
                InputManager.IsPressed(Keys.Enter))
            {
                Selected = true;
            }
        }

        /// <summary>
        /// Draws the items inside the caller's Begin/End
        /// </summary>
        /// <param name="drawArrow">Draw the arrow beside the current item</param>
        public void Draw(SpriteBatch sp, SpriteFont font, bool drawArrow)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                Color colour = m_NormalColour;

                if (i == SelectedNumber)
                {
                    colour = m_SelectedColour;

                    if (drawArrow)
                    {
                        sp.Draw(m_Arrow, new Vector2(m_Positions[i].X - m_Arrow.Width - 20, m_Positions[i].Y), Color.White);
                    }
                }

                sp.DrawString(font, m_Items[i], m_Positions[i], colour);
            }
        }
    }
}
