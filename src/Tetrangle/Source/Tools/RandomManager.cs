using System;
using Microsoft.Xna.Framework;

namespace Tetrangle
{
    class RandomManager
    {
        public static Random rand;

        /// <summary>
        /// Initializes the Random Object. No seed is generated
        /// </summary>
        public static void Initialize()
        {
            rand = new Random();
        }

        /// <summary>
        /// Called to get a random integer
        /// </summary>
        /// <param name="min">Smallest valid value</param>
        /// <param name="max">Exclusive upper bound</param>
        /// <returns>The Value</returns>
        public static int GetInt(int min, int max)
        {
            return rand.Next(min, max);
        }

        /// <summary>
        /// Returns a random colour between (1,1,1) and (253,253,253). Cannot generate black or white
        /// </summary>
        /// <returns></returns>
        public static Color GetRandomColour()
        {
            byte red = (byte)rand.Next(1, 254);
            byte green = (byte)rand.Next(1, 254);
            byte blue = (byte)rand.Next(1, 254);

            return new Color(red, green, blue);
        }
    }
}
