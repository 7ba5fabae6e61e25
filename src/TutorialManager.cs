/*
 * Runs tutorial steps for the tutorial state. It updates and draws only the step at m_curTutorial,
 * and after each update it copies that step's m_PauseGame flag into m_Pause. The constructor first
 * fills BaseTutorial's static fields: players, font, screen bounds, game area and a strip at the
 * bottom of the game area. Only then does it create a tutorial, so the static fields are set
 * before any tutorial exists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tetrangle
{
    class TutorialManager
    {
        /// <summary>
        /// player 1 to 3
        /// </summary>
        PlayerObject[] m_Players;

        int m_curTutorial;

        List<BaseTutorial> m_Tutorials;  

        /// <summary>
        /// this is true while the current tutorial has the game paused.
        /// </summary>
        public bool m_Pause;

        
        public TutorialManager(PlayerObject[] players, TutorialState owner)
        {
            int space = TextureManager.m_Window.Height + 50;
            this.m_Players = players;
            BaseTutorial.Players = players;
            BaseTutorial.TextFont = TextureManager.m_Font;
            BaseTutorial.Bounds = Game1.ViewportRect;
            BaseTutorial.GameArea = owner.gameArea;
            // The strip is as tall as the window height plus 50 and sits at the bottom of the game
            // area. For example, with area Y 0, Height 600 and window height 100, it gets Y 450
            // and height 150.
            BaseTutorial.WinBound = new Rectangle(owner.gameArea.X, owner.gameArea.Height + owner.gameArea.Y - space, owner.gameArea.Width, space);
            m_curTutorial = 0;

            m_Pause = false;



            m_Tutorials = new List<BaseTutorial>();
            m_Tutorials.Add(new Tutorial1(owner));
        }

        public void Update(float delta)
        {
            // With an empty list or an out-of-range index nothing runs, and m_Pause keeps its last
            // value.
            if (m_curTutorial < m_Tutorials.Count && m_curTutorial >= 0)
            {
                m_Tutorials[m_curTutorial].Update(delta);
                if (m_Tutorials[m_curTutorial].m_PauseGame)
                {
                    m_Pause = true;
                }
                else
                {
                    m_Pause = false;
                }
            }
        }

        public void Draw(SpriteBatch sp)
        {
            if (m_curTutorial < m_Tutorials.Count && m_curTutorial >= 0)
            {
                m_Tutorials[m_curTutorial].Draw(sp);
            }
        }
    }
}
