/*
 * Runs a four-entry main menu. update reads one frame of input from the first active controller or
 * the keyboard, moves a wrapping selection index and reports a choice on confirm. draw renders the
 * title and entries, with the selected entry in red and an arrow beside it. The index is the only
 * state the two methods share, so draw shows the result of the latest update. The caller acts on
 * the returned index; the menu starts nothing itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tetrangle
{
    class MenuObject
    {
        /// <summary>
        /// Kept in 0..m_maxButtons-1 because Next and Previous wrap it; draw has layouts only for 0
        /// to 3.
        /// </summary>
        public int m_Pointer;  //Where the arrow is pointing to
        /// <summary>
        /// Number of selectable entries, used only for wrapping; draw's layout is fixed at four
        /// entries.
        /// </summary>
        public int m_maxButtons;

        private string m_start, m_tutorial, m_quit;
        private string m_Title, m_credit;

        public MenuObject(int maxButtons)
        {
            m_Pointer = 0;
            m_maxButtons = maxButtons;
            m_Title = "Tetrangle";
            m_start = "Play Game";
            m_tutorial = "Tutorial";
            m_credit = "Credits";
            m_quit = "Exit";
            
        }
        // Update arrow, return index (in case of multiple menus)
        public int update()
        {
            int numOfControllers = GameInfo.ActiveControllers.Count;
            // GameInfo.ActiveControllers must hold at least one controller, since only entry 0 is
            // read. Down is checked before Up, so pressing both in one frame moves forward and
            // then back, leaving the index unchanged.
            if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.LeftThumbstickDown) ||
                InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.DPadDown) ||
                InputManager.IsPressed(Keys.Down))
            { // DownArrow
                Next();
            }
            if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.LeftThumbstickUp) ||
                InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.DPadUp) ||
                InputManager.IsPressed(Keys.Up))
            { // UpArrow
                Previous();
            }
            // Confirm is checked after movement, so a move and a confirm in the same frame return
            // the newly selected index.
            if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.A) ||
                    InputManager.IsPressed(Keys.Enter))
            { // Enter
                return m_Pointer;
            }
            // -1 means no choice this frame; any value of 0 or above is a confirmed selection.
            return -1;
        }
        private void Next()
        {
            // Wraps past the last entry to 0, e.g. with 4 buttons, 3 goes to 0.
            m_Pointer++;
            if (m_Pointer >= m_maxButtons)
            {
                m_Pointer = 0;
            }
        }
        private void Previous()
        {
            // Wraps below 0 to the last entry, e.g. with 4 buttons, 0 goes to 3.
            m_Pointer--;
            if (m_Pointer < 0)
            {
                m_Pointer = m_maxButtons - 1;
            }
        }

        public void draw(SpriteBatch sp, Rectangle viewportRect)
        {
            // Layout is anchored on the viewport centre. With 1280x720 the centre is (640, 360),
            // entries start at x 520 and step 80 px down from y 360, and the arrow sits 150 px
            // further left at x 370.
            Vector2 mid = new Vector2(viewportRect.Width * 0.5f, viewportRect.Height * 0.5f); 
            float arrowPosX = 270;

            sp.Begin();
            // The title is 150 px left of centre and a fixed 40 px from the top, whatever the
            // viewport height.
            sp.DrawString(TextureManager.m_ExLargeFont, m_Title, new Vector2(mid.X - 150, 40), Color.White);
            // Each case draws all four entries at the same places and changes only the arrow's y
            // and which string is red; the arrow's y always matches the red entry's y.
            switch (m_Pointer)
            {
                case 0: // Start is at default position, and is highlighted red
                    sp.Draw(TextureManager.m_MenuArrow, new Vector2(mid.X - arrowPosX, mid.Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_start, new Vector2(mid.X - 120, mid.Y), Color.Red);

                    sp.DrawString(TextureManager.m_LargeFont, m_tutorial, new Vector2(mid.X - 120, mid.Y + 80), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_credit, new Vector2(mid.X - 120, mid.Y + 160), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_quit, new Vector2(mid.X - 120, mid.Y + 240), Color.White);
                    break;
                case 1: // Tutorial menu at default position, and is highlighted red
                    sp.Draw(TextureManager.m_MenuArrow, new Vector2(mid.X - arrowPosX, mid.Y + 80), Color.White);
                    
                    sp.DrawString(TextureManager.m_LargeFont, m_start, new Vector2(mid.X - 120, mid.Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_tutorial, new Vector2(mid.X - 120, mid.Y + 80), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, m_credit, new Vector2(mid.X - 120, mid.Y + 160), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_quit, new Vector2(mid.X - 120, mid.Y + 240), Color.White);
                    break;
                case 2: // The Credits string is at default position, and is highlighted red
                    sp.Draw(TextureManager.m_MenuArrow, new Vector2(mid.X - arrowPosX, mid.Y + 160), Color.White);

                    sp.DrawString(TextureManager.m_LargeFont, m_start, new Vector2(mid.X - 120, mid.Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_tutorial, new Vector2(mid.X - 120, mid.Y + 80), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_credit, new Vector2(mid.X - 120, mid.Y + 160), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, m_quit, new Vector2(mid.X - 120, mid.Y + 240), Color.White);
                    break;
                case 3: // The Quit string is at default position, and is highlighted red
                    sp.Draw(TextureManager.m_MenuArrow, new Vector2(mid.X - arrowPosX, mid.Y + 240), Color.White);

                    sp.DrawString(TextureManager.m_LargeFont, m_start, new Vector2(mid.X - 120, mid.Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_tutorial, new Vector2(mid.X - 120, mid.Y + 80), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_credit, new Vector2(mid.X - 120, mid.Y + 160), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_quit, new Vector2(mid.X - 120, mid.Y + 240), Color.Red);
                    break;
                // An index outside 0 to 3 draws only the title, with no entries and no arrow.
                default: // Should Never Reach here.
                    break;
            }
            sp.End();
        }
    }
}
