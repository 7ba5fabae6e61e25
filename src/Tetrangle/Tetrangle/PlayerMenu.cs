/*
 * Runs a three-step setup menu that picks how many human players, how many CPU players and which
 * time limit a match uses. Update sends each frame's input through Control to whichever row the
 * private state names. Start/Enter moves that state forward and Y/Space moves it back, following
 * the enum's declaration order. Control and draw share the three row indices: Control keeps humans
 * plus CPUs within m_maxButtons, and draw paints each row with its selected entry in red and an
 * arrow beside the active row. Confirming the last row writes GameInfo.TimeLimit and hands back
 * the human index.
 */
namespace Tetrangle
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    internal class PlayerMenu
    {
        /// <summary>
        /// Index of the human-count row. 0 stands for one player, since draw labels indices 0 to 3
        /// as 1 to 4. Control returns this value when the time row is confirmed.
        /// </summary>
        public int m_Pointer;
        /// <summary>
        /// Row that receives input. Control moves it with ++ and --, so it depends on the
        /// declaration order of States.
        /// </summary>
        private States m_State;
        /// <summary>
        /// Index of the CPU-count row. Here the index equals the number shown, 0 to 3.
        /// </summary>
        public int m_AIPointer;
        /// <summary>
        /// Index into m_Times. Control bounds it only by m_maxButtons, so it stays inside the
        /// four-entry array only while m_maxButtons is at most four.
        /// </summary>
        public int m_TimePointer;
        /// <summary>
        /// Upper bound on every row index, which runs from 0 to m_maxButtons - 1. Through Control
        /// it also caps humans plus CPUs combined.
        /// </summary>
        public int m_maxButtons;
        private bool humans = true;

        /// <summary>
        /// Time limits in the order the time row shows them left to right. Confirming copies the
        /// selected one into GameInfo.TimeLimit.
        /// </summary>
        private int[] m_Times;

        /// <summary>
        /// Row names that draw reuses for the left-hand labels and for the red word in the header.
        /// </summary>
        private string m_Time;
        private string m_Player;
        private string m_CPU;

        public PlayerMenu(int maxButtons)
        {
            // The menu starts at one human, no CPUs and the first time limit, with input on the
            // human row.
            this.m_Pointer = 0;
            this.m_AIPointer = 0;
            this.m_TimePointer = 0;
            this.m_maxButtons = maxButtons;
            this.m_State = States.Humans;


            m_Times = new[] { GameInfo._TIME1, GameInfo._TIME2, GameInfo._TIME3, GameInfo._TIME4 };

            m_Time = "Time Limit";
            m_Player = "Players";
            m_CPU = "CPU";
        }

        /// <summary>
        /// Handles one frame of input for the active row and returns Control's code. That code is
        /// -1 when nothing was finished, 99 when backing out of the human row, or m_Pointer once
        /// the time row is confirmed.
        /// </summary>
        public int Update()
        {
            switch (this.m_State)
            {
                case States.Humans:
                    // The CPU index is passed as the partner count, so adding humans cannot push
                    // the total past m_maxButtons.
                    return this.Control(ref this.m_Pointer, this.m_AIPointer);

                case States.AIs:
                    // The result is dropped because in this state Control can only return -1.
                    // Start here just advances the state, and Y steps back a row.
                    this.Control(ref this.m_AIPointer, this.m_Pointer);
                    return -1;

                case States.Time:
                    // The time row has no partner count, so 0 leaves only the m_maxButtons clamp
                    // in effect.
                    return this.Control(ref this.m_TimePointer, 0);
            }
            return -1;
        }

        /// <summary>
        /// Moves the referenced index with right (D-pad right or B) and left (D-pad left or X),
        /// then handles confirm and back. Because pointer is passed by ref, the field that Update
        /// chose changes in place, while otherPointer is only read for the combined cap.
        /// </summary>
        public int Control(ref int pointer, int otherPointer)
        {
            if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.DPadRight) || InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.B) || InputManager.IsPressed(Keys.Right))
            {
                pointer++;
                if (pointer >= this.m_maxButtons)
                {
                    pointer = this.m_maxButtons - 1;
                }
                // The step is undone if humans (m_Pointer + 1) plus CPUs (m_AIPointer) would
                // exceed m_maxButtons. For example, with m_maxButtons 4 and m_Pointer 2 (three
                // humans), moving the CPU row from 1 to 2 gives 2 + 2 + 1 = 5 > 4, so it drops
                // back to 1.
                if (pointer + otherPointer + 1 > this.m_maxButtons)
                {
                    pointer--;
                }
            }
            if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.DPadLeft) || InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.X) || InputManager.IsPressed(Keys.Left))
            {
                pointer--;
                if (pointer < 0)
                {
                    pointer = 0;
                }
            }
            // Confirming the time row is the only path that finishes. It returns the human index,
            // not the count. The state check comes before the else, so Time is never incremented
            // past the last enum value.
            if ((InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.Start) || InputManager.IsPressed(Keys.Enter)) && this.m_State == States.Time)
            {
                GameInfo.TimeLimit = m_Times[m_TimePointer];
                return this.m_Pointer;
            }
            else if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.Start) || InputManager.IsPressed(Keys.Enter))
            {
                // The new state is already in force for the Y check below. Pressing Start and Y in
                // the same frame therefore advances and steps straight back, zeroing the row just
                // left.
                this.m_State++;
            }
            // Back on the human row returns 99 and changes nothing. On any later row it zeroes
            // that row's index and returns to the previous row.
            if (InputManager.IsPressed(GameInfo.ActiveControllers[0], Buttons.Y) || InputManager.IsPressed(Keys.Space))
            {
                if (this.m_State == States.Humans)
                {
                    return 99;
                }
                pointer = 0;
                this.m_State--;
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// Paints the whole menu inside its own Begin/End pair, so the caller must not have this
        /// SpriteBatch already begun. Each row's switch draws four labels with the selected one in
        /// red and saves that label's position for the arrow.
        /// </summary>
        public void draw(SpriteBatch sp, Rectangle viewportRect)
        {
            const float menuButton2Y = 250;
            const float menuButton3Y = 400;
            const float menuButton4Y = 550;
            const float menuButtonX = 120;
            const float descriptionX = 340f;
            const float column0X = 500;
            const float column1X = 675;
            const float column2X = 850;
            const float column3X = 1025;
            const float pointerSpacing = 100;
            const float pointerYOffset = 7;
            const float pointerScale = 0.7f;

            const string directionsString = "Pick Number of ";

            sp.Begin();

            Vector2 pos = Vector2.Zero;
            Vector2 pos1 = Vector2.Zero;
            Vector2 pos2 = Vector2.Zero;
            // An index outside 0 to 3 matches no case, so that row is not drawn and its position
            // stays at Vector2.Zero.
            switch (m_Pointer)
            {
                case 0:
                    pos = new Vector2(column0X, menuButton2Y);
                    // Human labels read one higher than the index.
                    sp.DrawString(TextureManager.m_LargeFont, "1", new Vector2(column0X, menuButton2Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, "2", new Vector2(column1X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "3", new Vector2(column2X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "4", new Vector2(column3X, menuButton2Y), Color.White);
                    break;

                case 1:
                    pos = new Vector2(column1X, menuButton2Y);
                    sp.DrawString(TextureManager.m_LargeFont, "1", new Vector2(column0X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "2", new Vector2(column1X, menuButton2Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, "3", new Vector2(column2X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "4", new Vector2(column3X, menuButton2Y), Color.White);
                    break;

                case 2:
                    pos = new Vector2(column2X, menuButton2Y);
                    sp.DrawString(TextureManager.m_LargeFont, "1", new Vector2(column0X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "2", new Vector2(column1X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "3", new Vector2(column2X, menuButton2Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, "4", new Vector2(column3X, menuButton2Y), Color.White);
                    break;

                case 3:
                    pos = new Vector2(column3X, menuButton2Y);
                    sp.DrawString(TextureManager.m_LargeFont, "1", new Vector2(column0X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "2", new Vector2(column1X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "3", new Vector2(column2X, menuButton2Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "4", new Vector2(column3X, menuButton2Y), Color.Red);
                    break;
            }

            switch (m_AIPointer)
            {
                case 0:
                    pos1 = new Vector2(column0X, menuButton3Y);
                    // CPU labels equal the index.
                    sp.DrawString(TextureManager.m_LargeFont, "0", new Vector2(column0X, menuButton3Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, "1", new Vector2(column1X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "2", new Vector2(column2X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "3", new Vector2(column3X, menuButton3Y), Color.White);
                    break;

                case 1:
                    pos1 = new Vector2(column1X, menuButton3Y);
                    sp.DrawString(TextureManager.m_LargeFont, "0", new Vector2(column0X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "1", new Vector2(column1X, menuButton3Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, "2", new Vector2(column2X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "3", new Vector2(column3X, menuButton3Y), Color.White);
                    break;

                case 2:
                    pos1 = new Vector2(column2X, menuButton3Y);
                    sp.DrawString(TextureManager.m_LargeFont, "0", new Vector2(column0X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "1", new Vector2(column1X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "2", new Vector2(column2X, menuButton3Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, "3", new Vector2(column3X, menuButton3Y), Color.White);
                    break;

                case 3:
                    pos1 = new Vector2(column3X, menuButton3Y);
                    sp.DrawString(TextureManager.m_LargeFont, "0", new Vector2(column0X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "1", new Vector2(column1X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "2", new Vector2(column2X, menuButton3Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, "3", new Vector2(column3X, menuButton3Y), Color.Red);
                    break;
            }

            switch (m_TimePointer)
            {
                case 0:
                    pos2 = new Vector2(column0X, menuButton4Y);
                    // Time labels are the m_Times values themselves.
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[0].ToString(), new Vector2(column0X, menuButton4Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[1].ToString(), new Vector2(column1X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[2].ToString(), new Vector2(column2X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[3].ToString(), new Vector2(column3X, menuButton4Y), Color.White);
                    break;

                case 1:
                    pos2 = new Vector2(column1X, menuButton4Y);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[0].ToString(), new Vector2(column0X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[1].ToString(), new Vector2(column1X, menuButton4Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[2].ToString(), new Vector2(column2X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[3].ToString(), new Vector2(column3X, menuButton4Y), Color.White);
                    break;

                case 2:
                    pos2 = new Vector2(column2X, menuButton4Y);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[0].ToString(), new Vector2(column0X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[1].ToString(), new Vector2(column1X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[2].ToString(), new Vector2(column2X, menuButton4Y), Color.Red);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[3].ToString(), new Vector2(column3X, menuButton4Y), Color.White);
                    break;

                case 3:
                    pos2 = new Vector2(column3X, menuButton4Y);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[0].ToString(), new Vector2(column0X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[1].ToString(), new Vector2(column1X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[2].ToString(), new Vector2(column2X, menuButton4Y), Color.White);
                    sp.DrawString(TextureManager.m_LargeFont, m_Times[3].ToString(), new Vector2(column3X, menuButton4Y), Color.Red);
                    break;
            }
            // Only the active row gets the arrow, drawn 100 left of and 7 below its selected label
            // at 0.7 scale. For example, m_Pointer 1 puts it at (575, 257).
            if (m_State == States.Humans)
            {
                pos.X -= pointerSpacing;
                pos.Y += pointerYOffset;
                sp.Draw(TextureManager.m_MenuArrow, pos, null, Color.White, 0f, Vector2.Zero, pointerScale, SpriteEffects.None, 0);
                // The header pairs this white prompt with the active row's name in red at x 750.
                // The left-hand labels sit 10 above each row's y, and only the active one is red.
                sp.DrawString(TextureManager.m_LargeFont, directionsString, new Vector2(descriptionX, 40f), Color.White);

                sp.DrawString(TextureManager.m_LargeFont, m_Player, new Vector2(750f, 40f), Color.Red);
                sp.DrawString(TextureManager.m_LargeFont, m_Player, new Vector2(menuButtonX, menuButton2Y - 10), Color.Red);
                sp.DrawString(TextureManager.m_LargeFont, m_CPU, new Vector2(menuButtonX, menuButton3Y - 10), Color.White);
                sp.DrawString(TextureManager.m_LargeFont, m_Time, new Vector2(menuButtonX, menuButton4Y - 10), Color.White);
            }
            else if (this.m_State == States.AIs)
            {
                pos1.X -= pointerSpacing;
                pos1.Y += pointerYOffset;
                sp.Draw(TextureManager.m_MenuArrow, pos1, null, Color.White, 0f, Vector2.Zero, pointerScale, SpriteEffects.None, 0);
                sp.DrawString(TextureManager.m_LargeFont, directionsString, new Vector2(descriptionX, 40f), Color.White);

                sp.DrawString(TextureManager.m_LargeFont, m_CPU, new Vector2(750f, 40f), Color.Red);
                sp.DrawString(TextureManager.m_LargeFont, m_Player, new Vector2(menuButtonX, menuButton2Y - 10), Color.White);
                sp.DrawString(TextureManager.m_LargeFont, m_CPU, new Vector2(menuButtonX, menuButton3Y - 10), Color.Red);
                sp.DrawString(TextureManager.m_LargeFont, m_Time, new Vector2(menuButtonX, menuButton4Y - 10), Color.White);
            }
            else
            {
                // Only the Time state reaches here. The header switches to a different prompt,
                // with the time label at x 595.
                pos2.Y += pointerYOffset;
                pos2.X -= pointerSpacing;
                sp.Draw(TextureManager.m_MenuArrow, pos2, null, Color.White, 0f, Vector2.Zero, pointerScale, SpriteEffects.None, 0);
                sp.DrawString(TextureManager.m_LargeFont, "Setup The ", new Vector2(descriptionX, 40f), Color.White);
                sp.DrawString(TextureManager.m_LargeFont, m_Time, new Vector2(595f, 40f), Color.Red);
                sp.DrawString(TextureManager.m_LargeFont, m_Player, new Vector2(menuButtonX, menuButton2Y - 10), Color.White);
                sp.DrawString(TextureManager.m_LargeFont, m_CPU, new Vector2(menuButtonX, menuButton3Y - 10), Color.White);
                sp.DrawString(TextureManager.m_LargeFont, m_Time, new Vector2(menuButtonX, menuButton4Y - 10), Color.Red);
            }
            sp.End();
        }

        /// <summary>
        /// Order matters because Control steps through these with ++ and --, so Humans must stay
        /// first and Time last.
        /// </summary>
        private enum States
        {
            Humans,
            AIs,
            Time
        }
    }
}
