/*
 * Loads one effect per SoundState name from the Sounds folder and plays them by enum value, so
 * LoadSounds must run first.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Tetrangle
{
    static class SoundManager
    {
        private static SoundEffect[] m_Effects;     // SoundStateの順に並んだ効果音

        public static void LoadSounds(ContentManager content)
        {
            string[] names = Enum.GetNames(typeof(SoundState));

            m_Effects = new SoundEffect[names.Length];
            for (int i = 0; i < names.Length; ++i)
            {
                m_Effects[i] = content.Load<SoundEffect>("Sounds/" + names[i]);
            }
        }

        public static void PlayEffect(SoundState state)
        {
            // The cast matches the load order only while the enum values run 0, 1, 2 without gaps.
            m_Effects[(int)state].Play();
        }
    }
}
