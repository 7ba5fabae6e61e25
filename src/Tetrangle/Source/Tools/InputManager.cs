/*
 * Polls the keyboard and four game pads, keeping the previous snapshot so that a new press can be
 * told from a held button. It also stops pad vibration after a timed interval. Update must run
 * once each frame before any query, because IsPressed compares the current snapshot with the one
 * Update shifted back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Tetrangle
{
    static class InputManager
    {
        public static KeyboardState m_KeyState;                             // 今のフレームのキーボード
        public static KeyboardState m_OldKeyState;                          // 前のフレームのキーボード
        public static GamePadState[] m_PadState = new GamePadState[4];      // 今のフレームのパッド
        public static GamePadState[] m_OldPadStates = new GamePadState[4];  // 前のフレームのパッド

        private static float[] m_VibrationTimers = new float[4];            // 振動が止まるまでの時間

        public static void Update(float elapsed)
        {
            m_OldKeyState = m_KeyState;
            m_KeyState = Keyboard.GetState();

            for (int i = 0; i < 4; ++i)
            {
                m_OldPadStates[i] = m_PadState[i];
                m_PadState[i] = GamePad.GetState((PlayerIndex)i);

                // A timer at zero or below is idle. A running timer stops the motors once it
                // crosses zero, so seconds of zero or less leave them on until another
                // SetVibration call.
                if (m_VibrationTimers[i] > 0.0f)
                {
                    m_VibrationTimers[i] -= elapsed;
                    if (m_VibrationTimers[i] <= 0.0f)
                    {
                        GamePad.SetVibration((PlayerIndex)i, 0.0f, 0.0f);
                    }
                }
            }
        }

        // 今押された
        public static bool IsPressed(Keys key)
        {
            return m_KeyState.IsKeyDown(key) && m_OldKeyState.IsKeyUp(key);
        }

        // 押している
        public static bool IsDown(Keys key)
        {
            return m_KeyState.IsKeyDown(key);
        }

        public static bool IsPressed(PlayerIndex index, Buttons button)
        {
            return IsPressed((int)index, button);
        }

        public static bool IsPressed(int index, Buttons button)
        {
            // True only on the frame the button goes down. The index must be 0 to 3.
            return m_PadState[index].IsButtonDown(button) && m_OldPadStates[index].IsButtonUp(button);
        }

        public static bool IsDown(PlayerIndex index, Buttons button)
        {
            return m_PadState[(int)index].IsButtonDown(button);
        }

        // 指定の秒数だけパッドを振動させる
        public static void SetVibration(PlayerIndex index, float left, float right, float seconds)
        {
            GamePad.SetVibration(index, left, right);
            // This overwrites any running timer, so a new call restarts the countdown.
            m_VibrationTimers[(int)index] = seconds;
        }
    }
}
