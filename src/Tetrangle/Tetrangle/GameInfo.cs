/*
 * Holds match-wide settings and results in static fields shared by the whole game: player colours,
 * the list of connected pads, player counts, per-player scores and bonuses, and the time limit.
 * Initialize must run before any score or colour access, since it allocates the four-slot arrays;
 * ResetGame later zeroes the scores without reallocating them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

namespace Tetrangle
{
    class GameInfo
    {
        public const int _TIME1 = 30; 
        public const int _TIME2 = 60; 
        public const int _TIME3 = 90; 
        public const int _TIME4 = 120; 
        public const int _TOP_BONUS = 100;   

        public static Color[] PlayerColours;
        /// <summary>
        /// AddNewPad keeps the entries unique, and GetActiveController looks them up by list
        /// position, so pads are numbered in the order they were added.
        /// </summary>
        public static List<PlayerIndex> ActiveControllers = new List<PlayerIndex>();
        public static int NumberOfHumans;
        public static int NumberOfPlayers;
        public static int NumberOfAI;

        public static int[] Scores;
        public static int[] BonusScore;
        public static int EndScore;

        public static float TimeLimit;

        public static void Initialize()
        {
            TimeLimit = 500;

            NumberOfPlayers = 0;
            NumberOfAI = 0;

            Scores = new int[4];
            BonusScore = new int[4];
            EndScore = 0;

            NumberOfHumans = 0;
            ActiveControllers.Clear();

            PlayerColours = new Color[]
            {
                Color.Red,
                Color.LightGreen,
                Color.Blue,
                Color.Violet
            };
        }

        public static void SetNumberOfPlayers( int numOfPlayers, int numOfAI )
        {
            NumberOfHumans = numOfPlayers;
            NumberOfAI = numOfAI;
            // Stores both counts as given; NumberOfPlayers is simply their sum.
            NumberOfPlayers = numOfPlayers + numOfAI;
        }

        public static PlayerIndex GetActiveController( int index )
        {
            return ActiveControllers[index];
        }

        public static bool AddNewPad( PlayerIndex index )
        {
            if ( ActiveControllers.Contains( index ) ) return false;

            ActiveControllers.Add( index );
            return true;
        }

        public static void SetScore(int index, int score)
        {
            Scores[index] = score;
        }

        public static void AddBonusScore(int index, int score)
        {
            BonusScore[index] += score;
        }

        public static int GetScore(int index)
        {
            return Scores[index];
        }
        public static int GetBonusScore(int index)
        {
            return BonusScore[index];
        }

        // 勝者判定
        public static int GetWinner()
        {
            // Ties keep the lower index because the comparison is strict. Starting at -100 means a
            // slot wins only with a total above -100; if none has one, -1 is returned and EndScore
            // becomes -100. Example: scores {10, 20, 20, 5} with no bonus give index 1 and
            // EndScore 20.
            int maxScore = -100;
            int maxScoreIndex = -1;
            for( int i = 0; i < Scores.Length; i++ )
            {
                if( Scores[i] + BonusScore[i] > maxScore )
                {
                    maxScoreIndex = i;
                    maxScore = Scores[i] + BonusScore[i];
                }
            }

            EndScore = maxScore;

            return maxScoreIndex;
        }

        public static void ResetGame()
        {
            EndScore = 0;
            for( int i = 0; i < Scores.Length; i++ )
            {
                Scores[i] = 0;
                BonusScore[i] = 0;
            }
        }
    }
}
