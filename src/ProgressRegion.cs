/*
 * One player's column of the HUD. An arrow sweeps back and forth across the column, each AddBlock
 * spawns a block above the top at the arrow's x, and Update drops live blocks until they land on
 * the screen bottom or on an earlier block. Landed blocks form a stack whose summed width plus
 * height is the player's score. CheckProgress signals when the latest landed block sticks out
 * above the top. The static _numOfPlayers must be set before construction, because it fixes the
 * column width and the arrow's acceleration.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tetrangle
{
    class ProgressRegion : HudObject
    {
        // Class constants----------------------------------------------
        public const int _MAX_WIDTH = 400;
        /// <summary>
        /// Size used when drawing the arrow; it also pulls the arrow's right turning point inward.
        /// </summary>
        public const int m_ArrowWidth = 40;
        public const int _TOP_HEIGHT = 0;
        //--------------------------------------------------------------
        // class instance-variables ------------------------------------

        // Blocks to be drawn for each player
        private PlayerIndex m_Owner;
        /// <summary>
        /// Scale that Update restores when a timed change ends; this can differ from the blockScale
        /// passed to the constructor.
        /// </summary>
        public float m_DefaultScale = 0.5f;
        public List<HudObject> m_Blocks;
        // Number of players; the Block-bar width of each player is _MAX_WIDTH divided by it
        public static int _numOfPlayers;
        /// <summary>
        /// New blocks spawn 30 px above the screen top so they slide into view.
        /// </summary>
        public int m_StartY = -30;
        /// <summary>
        /// Width is _MAX_WIDTH / _numOfPlayers in integer division, e.g. 133 for three players;
        /// height is the full viewport.
        /// </summary>
        public Rectangle m_Bound; // Visible line blocks can go.
        public float m_BlockScale;
        /// <summary>
        /// m_ScaleTimer, m_EndTime and m_IsChanged track a ChangeScale in progress; the timer
        /// accumulates delta until it reaches m_EndTime.
        /// </summary>
        public float m_ScaleTimer;
        public float m_EndTime;
        public bool m_IsChanged;
        public float m_ArrowAngle;
        public bool m_ArrowLeft;
        public bool m_HasCollided; // Bool checking if block hit the bottom bar
        public Vector2 m_ArrowPos; // Arrow pos to indicate which position block will drop
        /// <summary>
        /// Point of the latest landing: the block's horizontal centre, and the bottom the block had
        /// before it was snapped into place.
        /// </summary>
        public Vector2 m_CollisionPos;
        public float m_ArrowTimer;
        /// <summary>
        /// Pixels the arrow moves per Update call; m_ArrowSpdInc is added to it every 5 units of
        /// accumulated delta.
        /// </summary>
        public float m_ArrowSpeed;
        public float m_ArrowSpdInc;
        /// <summary>
        /// Turning points of the arrow's x. For a 200 px bound starting at 880, the arrow sweeps
        /// between 890 and 1045.
        /// </summary>
        public float m_ArrowMax;
        public float m_ArrowMin;
        public static int m_Bottom;
        //---------------------------------------------------------------
        public ProgressRegion()
        {
            // Leaves m_Blocks null and the arrow unset; only the texture-taking constructors
            // prepare a region for AddBlock, Update and Draw.
            m_Owner = 0;
            m_BlockScale = 0.5f;
        }

        public ProgressRegion(Texture2D tex, PlayerIndex owner, Vector2 pos, float scale,
                              float rotation, Color colour, float layer, float blockScale)
            : base(tex, pos, scale, rotation, colour, layer, new Rectangle(0, 0, 0, 0))
        {
            m_Owner = owner;
            m_Blocks = new List<HudObject>();
            // _numOfPlayers must already be set and non-zero here.
            m_Bound = new Rectangle((int)pos.X, (int)pos.Y, _MAX_WIDTH / _numOfPlayers,
                      Game1.ViewportRect.Height);
            m_BlockScale = blockScale;

            m_ArrowAngle = 0;
            m_ArrowLeft = true;
            // The arrow starts at the left edge, below m_ArrowMin, while moving left, so the first
            // Update turns it to move right.
            m_ArrowPos = m_Position;
            m_ArrowTimer = 0;
            m_ArrowSpeed = 0.5f;
            m_ArrowMax = m_Bound.Left + (m_Bound.Width - m_ArrowWidth + 5);
            m_ArrowMin = m_Bound.Left + 10;
            // Fewer players means faster acceleration: 0.005 per step with two players, 0.0025
            // with four.
            m_ArrowSpdInc = 0.01f / _numOfPlayers;
        }

        /// <summary>
        /// Same setup as the constructor above, but it passes an origin to the base instead of a
        /// texture rectangle.
        /// </summary>
        public ProgressRegion(Texture2D tex, PlayerIndex owner, Vector2 pos, Vector2 origin,
                              float scale, float rotation, Color colour, float layer, float blockScale)
            : base(tex, pos, origin, scale, rotation, colour, layer)
        {
            m_Owner = owner;
            m_Blocks = new List<HudObject>();
            m_Bound = new Rectangle((int)pos.X, (int)pos.Y, _MAX_WIDTH / _numOfPlayers,
                      Game1.ViewportRect.Height);
            
            m_BlockScale = blockScale;

            m_ArrowAngle = 0;
            m_ArrowLeft = true;
            m_ArrowPos = m_Position;
            m_ArrowTimer = 0;
            m_ArrowSpeed = 0.5f;
            m_ArrowMax = m_Bound.Left + (m_Bound.Width - m_ArrowWidth + 5);
            m_ArrowMin = m_Bound.Left + 10;
            m_ArrowSpdInc = 0.01f / _numOfPlayers;
        }

        public void AddBlock(int texID, Vector2 leftTop, Vector2 rightBottom)
         {
            // Block size is the cut's size times m_BlockScale, truncated. A 100x60 cut at 0.75
            // gives 75x45, placed at the arrow's x and at m_StartY.
            Rectangle blockRect = new Rectangle((int)m_ArrowPos.X, m_StartY,
                             (int)((rightBottom.X - leftTop.X) * m_BlockScale),
                             (int)((rightBottom.Y - leftTop.Y) * m_BlockScale));
            Texture2D blockTexture = TextureManager.m_Blocks[RandomManager.GetInt(0, 5)];
            // Check for collisions with bottom
            if (m_Blocks.Count > 0 && m_Blocks[m_Blocks.Count - 1].m_TexRect.Top <= blockRect.Bottom)
            {
                // When the newest block hasn't fallen clear of the spawn area, the new block is
                // stacked 5 px above it so they don't start out overlapping. A last top of -30 and
                // a new height of 45 give Y -80.
                blockRect.Y = m_Blocks[m_Blocks.Count - 1].m_TexRect.Top - blockRect.Height - 5;
            }
             // Insert it to the list
            m_Blocks.Add(new HudObject(blockTexture, Vector2.Zero, 1, 0, Color.White, 0, blockRect));
        }
        
        // Check each Hud Object for progress
        public bool CheckProgress()
        {
            int i = -1; // so index out of exception
            bool isBottom = false;

            // The scan runs from the newest block backwards, so i stops on the most recently added
            // landed block. If none has landed, isBottom stays false and the && keeps m_Blocks[-1]
            // from being read. The result is true only when that block's top is above the screen
            // (Y below 0).
            for (i = m_Blocks.Count - 1; i >= 0; i--)
            {
                // Check if collided with bottom (any m_IsDead == true)
                if (m_Blocks[i].m_IsDead)
                {
                    isBottom = true;
                    break;
                }
            }
            // If block(s) reach the bottom checks if any blocks are close to top by checking
            //                  the last block dropped                      
            if (isBottom && m_Blocks[i].m_TexRect.Top < 0)
            {
                return true;
            }
            return false;
        }

        public int CheckVolume()
        {
            // Add all up all sizes together for score
            int totalVolume = 0;
            for (int i = 0; i < m_Blocks.Count; i++)
            {
                // The score adds width plus height, not area: a 75x45 block counts 120.
                totalVolume += m_Blocks[i].m_TexRect.Width + m_Blocks[i].m_TexRect.Height;
            }
            return totalVolume;
        }


        public override void Update(float delta)
        {
            int numOfBlocks = m_Blocks.Count;
            m_ArrowTimer += delta;
            // Arrow speed steps up once every 5 units of accumulated delta, while the arrow itself
            // moves a fixed amount per call, not scaled by delta.
            if (m_ArrowTimer >= 5)
            {
                m_ArrowSpeed += m_ArrowSpdInc;
                m_ArrowTimer = 0;
            }
            if (m_ArrowLeft)
            {
                m_ArrowPos.X -= m_ArrowSpeed;
                if (m_ArrowPos.X <= m_ArrowMin)
                {
                    m_ArrowLeft = false;
                }
            }
            else
            {
                m_ArrowPos.X += m_ArrowSpeed;
                if (m_ArrowPos.X >= m_ArrowMax)
                {
                    m_ArrowLeft = true;
                }
            }

            // When a timed scale change expires, the scale returns to m_DefaultScale; blocks
            // already added keep their size.
            if (m_IsChanged)
            {
                m_ScaleTimer += delta;
                if (m_ScaleTimer >= m_EndTime)
                {
                    m_ScaleTimer = 0;
                    m_EndTime = 0;
                    m_IsChanged = false;
                    m_BlockScale = m_DefaultScale;
                }
            }
            // While the newest block has landed nothing falls, so blocks move again only after the
            // next AddBlock.
            if (numOfBlocks > 0 && m_Blocks[numOfBlocks - 1].m_IsDead)
            {
                base.Update(delta);
                return;
            }
            for (int i = 0; i < numOfBlocks; i++)
            {
                if (!m_Blocks[i].m_IsDead)
                {
                    // Live blocks fall 3 px per call, not scaled by delta.
                    m_Blocks[i].m_TexRect.Y += 3;
                    float blockBot = m_Blocks[i].m_TexRect.Bottom;

                    // On reaching the screen bottom, the block is snapped flush with it and a
                    // collision point is recorded.
                    if (blockBot >= Game1.ViewportRect.Height + Game1.ViewportRect.Y)
                    {
                        m_Blocks[i].m_IsDead = true;
                        m_HasCollided = true;

                        m_Blocks[i].m_TexRect.Y = Game1.ViewportRect.Height + Game1.ViewportRect.Y - m_Blocks[i].m_TexRect.Height;

                        float xTemp;
                        // Check collisions with sides
                        if (m_Blocks[i].m_TexRect.X + m_Blocks[i].m_TexRect.Width > m_Position.X + m_Bound.Width)
                        {
                            // If the block overhangs the column's right edge, the point is centred
                            // on the part still inside: X 1040, width 75 and right edge 1080 give
                            // offset 20 and x 1060.
                            int offset = (int)m_Position.X + m_Bound.Width - m_Blocks[i].m_TexRect.X;
                            offset /= 2;
                            xTemp = m_Blocks[i].m_TexRect.X + offset; // Set boom in the middle(kabooooom!)
                        }
                        else
                        {
                            xTemp = m_Blocks[i].m_TexRect.X + m_Blocks[i].m_TexRect.Width * 0.5f;

                        }
                        m_CollisionPos = new Vector2(xTemp, blockBot);
                    }
                    // Check collisions with other blocks
                    if (i > 0)
                    {
                        // Only earlier blocks are tested, and each hit snaps the block to sit
                        // directly on top of the block it hit; blockBot still holds the bottom
                        // from before this snap.
                        for (int j = 0; j < i; j++)
                        {
                            if (m_Blocks[i].m_TexRect.Intersects(m_Blocks[j].m_TexRect))
                            {
                                m_Blocks[i].m_IsDead = true;
                                m_HasCollided = true;

                                m_Blocks[i].m_TexRect.Y = m_Blocks[j].m_TexRect.Y - m_Blocks[i].m_TexRect.Height;
                                float xTemp;
                                if (m_Blocks[i].m_TexRect.X + m_Blocks[i].m_TexRect.Width > m_Position.X + m_Bound.Width)
                                {
                                    int offset = (int)(m_Position.X + m_Bound.Width - m_Blocks[i].m_TexRect.X);
                                    offset /= 2;
                                    xTemp = m_Blocks[i].m_TexRect.X + offset;
                                }
                                else
                                {
                                    xTemp = m_Blocks[i].m_TexRect.X + m_Blocks[i].m_TexRect.Width * 0.5f;
                                }
                                // Kabooom Center
                                m_CollisionPos = new Vector2(xTemp, blockBot);
                            }
                        }
                    }
                }
            }
            base.Update(delta);
        }

        public void ChangeScale(float scale, float length)
        {
            // Overrides the block scale until length units of delta have passed, restarting the
            // timer even if a change is already running.
            m_BlockScale = scale;
            m_EndTime = length;
            m_IsChanged = true;
            m_ScaleTimer = 0;
        }

        public override void Draw(SpriteBatch sp)
        {
            // The arrow is placed 40 px below m_ArrowPos.Y and rotates around its texture's
            // centre.
            Rectangle arrowRect = new Rectangle((int)m_ArrowPos.X, (int)m_ArrowPos.Y + m_ArrowWidth,
                                                m_ArrowWidth, 45);
            // Draw the Bound first
            sp.Draw(m_Texture, m_Bound, null, Color.White, m_Rotation, Vector2.Zero, SpriteEffects.None, m_Layer);
            // Draw the arrow
            sp.Draw(TextureManager.m_Arrow, arrowRect, null, Color.White,
                MathHelper.ToRadians(m_ArrowAngle),
                 new Vector2(TextureManager.m_Arrow.Width * 0.5f, TextureManager.m_Arrow.Height * 0.5f),
                 SpriteEffects.None, 0.1f);
            // Draw score
            int playerScore = CheckVolume() + GameInfo.GetBonusScore((int)m_Owner);

            // Players are labelled from 1, so PlayerIndex.One shows as P1; the score shown
            // includes the bonus from GameInfo.
            string s = "  P" + ((int)m_Owner + 1) + " : " + playerScore;
            sp.DrawString(TextureManager.m_SmallFont, s,
                            m_Position,
                            GameInfo.PlayerColours[(int)m_Owner],
                            0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);

            // Draw the blocks
            for (int i = 0; i < m_Blocks.Count; i++)
            {
                // Begin must already have been called on sp; HudManager.Draw wraps every region's
                // Draw in one Begin/End pair.
                m_Blocks[i].DrawRect(sp);
            }
        }
    }
}
