/*
 * Runs one round of a territory game on a grid of points spaced _CELL_SIZE pixels apart, covering
 * the safe area minus the progress-region strip. Initialize builds the players, the AI, the grid
 * and the HUD. Update runs a three-second countdown; after that, each frame UpdatePlayers maps
 * every player to a grid cell and uses that point's per-player states to decide whether the move
 * is blocked, extends a trail, cuts a rival's trail or closes a loop. A closed loop goes to
 * CheckShape, which accepts it only when the last three turns and the current position form an
 * axis-aligned rectangle. When time runs out or the HUD reports game over, a two-second delay
 * leads to the game-over state; Start, Escape or a pad disconnect pauses.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetrangle
{
    class PlayState : GameState
    {
        #region Fields
        /// <summary>
        /// Pixel spacing of the point grid; positions are divided by it to find a cell, and shape
        /// sizes divided by it give cell counts.
        /// </summary>
        public const int _CELL_SIZE = 4;

        protected PlayerObject[] m_Players;
        protected Rectangle viewportRect;
        public Rectangle gameArea;
        /// <summary>
        /// Indexed by player slot and sized for four slots whatever m_NumPlayers is; m_Timers and
        /// m_Transparents hold the 2.5-second cooldown started by a completed shape.
        /// </summary>
        protected float[] m_Timers;
        protected bool[] m_Transparents;
        protected bool[] m_DoDraw;
        /// <summary>
        /// Marks which slots are AI; CheckShape passes the negation to the HUD when it adds a
        /// block.
        /// </summary>
        protected bool[] m_IsAI = { false, false, false, false };

        protected static float m_SpawnDoubleScalePickup = 0.0f;
        /// <summary>
        /// Scale passed to every HUD block added by CheckShape.
        /// </summary>
        protected float scale = 1.0f / 2.0f;
        protected float ScaleTimer = 0.0f;

        protected float m_TimeLimit;
        protected float m_TimeUpCounter;
        protected bool m_TimeUp;
        protected bool m_GameOver;

        /// <summary>
        /// Score given to a player each time they cut through another player's trail.
        /// </summary>
        protected int m_BonusAmount = 10;
        protected int m_FinBonus = 100;

        /// <summary>
        /// Row-major grid: the point for column c and row r is at index r * columns + c, where
        /// columns is gameArea.Width / _CELL_SIZE.
        /// </summary>
        protected List<Point> m_Points;
        protected HudManager m_Hud;
        /// <summary>
        /// Per player, the grid indices of the current trail in visit order; the whole list is
        /// reset when the trail is cut or closed.
        /// </summary>
        protected List<int>[] m_PointsUsed;

        protected Random randomNumber;
        protected ParticleEmitter m_Particles;

        protected int m_NumPlayers;
        protected bool m_CountDown;
        /// <summary>
        /// Seconds since Initialize, counted on every active frame even after the countdown ends,
        /// so Draw can show GO! until it reaches 4.
        /// </summary>
        protected float m_countDownTimer;
        #endregion

        #region Constructor and Initialize
        public PlayState(Game game) : base(game)
        {
            m_Particles = new ParticleEmitter();
            randomNumber = new Random();
            m_Points = new List<Point>();
        }

        /// <summary>
        /// Reads GameInfo.NumberOfPlayers, NumberOfHumans, NumberOfAI and TimeLimit, so those must
        /// be set beforehand; TutorialState sets them before calling this.
        /// </summary>
        public override void Initialize()
        {
            m_NumPlayers = GameInfo.NumberOfPlayers;
            m_Particles.Clear();
            m_PointsUsed = new List<int>[m_NumPlayers];
            m_Players = new PlayerObject[m_NumPlayers];
            m_Timers = new float[4];
            m_Transparents = new bool[4];
            m_DoDraw = new bool[4] { true, true, true, true };

            for (int i = 0; i < m_NumPlayers; ++i)
            {
                // Players start on a diagonal, with X and Y both taken from this value: with
                // ViewportRect.X at 96, slot 0 starts at (100, 100) and slot 1 at (108, 108).
                float pos = _CELL_SIZE * (i * 2) + _CELL_SIZE + Game1.ViewportRect.X;
                // Slots from NumberOfHumans upward become AI only when NumberOfAI is positive;
                // otherwise the slot is a human bound to its active controller. Player indices are
                // 1-based, which is why later code subtracts 1.
                if (i >= GameInfo.NumberOfHumans && GameInfo.NumberOfAI > 0)
                {
                    m_IsAI[i] = true;
                    m_Players[i] = new AIObject(TextureManager.m_PlayerTextures[i], new Vector2(pos, pos),
                        1f, 0f, Color.White, 0f, i + 1, GameInfo.PlayerColours[i]);
                }
                else
                {
                    m_IsAI[i] = false;
                    m_Players[i] = new PlayerObject(TextureManager.m_PlayerTextures[i], new Vector2(pos, pos),
                        1f, 0f, Color.White, 0f, Vector2.Zero, i + 1, GameInfo.PlayerColours[i], GameInfo.GetActiveController(i));
                }

                m_PointsUsed[i] = new List<int>();
            }

            viewportRect = Game1.ViewportRect;
            // The progress regions take _MAX_WIDTH pixels on the right of the safe area, and their
            // bottom is aligned with the play area's bottom edge.
            gameArea = new Rectangle(viewportRect.X, viewportRect.Y, viewportRect.Width - ProgressRegion._MAX_WIDTH, viewportRect.Height);
            ProgressRegion.m_Bottom = gameArea.Height + gameArea.Y;

            m_Points.Clear();

            // xNum and yNum start at 1, so each point sits one cell right of and below its cell's
            // corner: the point for column 0, row 0 is at (gameArea.X + 4, gameArea.Y + 4).
            int xNum = 1;
            int yNum = 1;
            int maxLength = gameArea.Width / _CELL_SIZE;
            int maxHeight = gameArea.Height / _CELL_SIZE;

            for (int i = 0; i < maxHeight; ++i)
            {
                for (int j = 0; j < maxLength; ++j)
                {
                    Vector2 pos = new Vector2(gameArea.X + (xNum * _CELL_SIZE), gameArea.Y + (yNum * _CELL_SIZE));

                    Point pt = new Point(TextureManager.m_PointTexture, pos, 1f, 1f, Color.White, 1f);

                    m_Points.Add(pt);

                    ++xNum;
                }

                xNum = 1;
                ++yNum;
            }

            // Static, so every AI instance shares this bound.
            AIObject.m_GameArea = gameArea;

            m_Hud = HudManager.GetInstance();
            m_Hud.Restart(gameArea);

            m_TimeLimit = GameInfo.TimeLimit;
            m_TimeUpCounter = 0f;
            m_TimeUp = false;
            m_GameOver = false;

            m_countDownTimer = 0f;
            // Arms the three-second countdown that both Update and Draw check.
            m_CountDown = true;
        }
        #endregion

        #region Clean Up
        public override void ShutDown()
        {

        }
        #endregion

        #region Check Rectangles
        /// <summary>
        /// True when p1-p4 and p3-p2 are horizontal and p4-p3 and p2-p1 are vertical, tested by
        /// exact float equality; for example (0,0), (0,8), (8,8), (8,0) passes.
        /// </summary>
        public bool CheckRectangleCW(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            if(p1.Y == p4.Y && p4.X == p3.X && p3.Y == p2.Y && p2.X == p1.X)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same test walked the other way: p1-p2 and p3-p4 horizontal, p2-p3 and p4-p1 vertical.
        /// </summary>
        public bool CheckRectangleCCW(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            if (p1.Y == p2.Y && p2.X == p3.X && p3.Y == p4.Y && p4.X == p1.X)
            {
                return true;
            }
            
            return false;
        }
        #endregion

        #region Update
        /// <summary>
        /// Does nothing while the window is inactive, pause checks included; otherwise it runs the
        /// countdown, then the round, then a delay after game over.
        /// </summary>
        public override void Update(float delta)
        {
            if (this.Game.IsActive)
            {
                m_countDownTimer += delta;
                if (m_CountDown)
                {
                    if (m_countDownTimer >= 3.0f)
                    {
                        m_CountDown = false;
                    }
                }
                else
                {
                    if (m_GameOver)
                    {
                        // Game over is held for two seconds so the end message stays on screen
                        // before switching; the GameOver state is initialized right after it
                        // becomes current.
                        m_TimeUpCounter += delta;
                        if (m_TimeUpCounter >= 2.0f)
                        {
                            m_Hud.HandleGameOver();
                            manager.ChangeState(GameStates.GameOver);
                            manager.GetState(GameStates.GameOver).Initialize();
                        }
                    }
                    else
                    {
                        // When the limit passes, players, HUD and particles still update on this
                        // frame.
                        m_TimeLimit -= delta;
                        if (m_TimeLimit <= 0.0f)
                        {
                            m_TimeUp = true;
                            m_GameOver = true;
                        }

                        UpdatePlayers(delta);

                        m_Hud.Update(delta);
                        m_Particles.Update(delta);
                        // A HUD game over clears m_TimeUp, so if both end conditions hit on the
                        // same frame Draw shows GAME SET! rather than TIME UP!.
                        if (m_Hud.CheckGameOver())
                        {
                            m_GameOver = true;
                            m_TimeUp = false;
                        }
                    }
                }

                // Checked for all four pad slots, even while counting down or after game over; a
                // pad that was connected last frame and is not now also pauses. Escape matches on
                // the first iteration, so a keyboard pause is credited to PlayerIndex.One.
                for (int i = 0; i < 4; ++i)
                {
                    if (InputManager.IsPressed((PlayerIndex)i, Buttons.Start) ||
                        (InputManager.m_PadState[i].IsConnected == false && InputManager.m_OldPadStates[i].IsConnected == true) ||
                        InputManager.IsPressed(Keys.Escape))
                    {
                        manager.ChangeState(GameStates.Pause);
                        (manager.GetState(GameStates.Pause) as PauseState).Pause(GameStates.Play,(PlayerIndex)i);
                        // Stops after the first match so the pause state is entered once.
                        return;
                    }
                }
            }
        }
        #endregion

        #region Draw
        public override void Draw(float delta)
        {
            // HUD and players draw before this method's own Begin/End pair.
            m_Hud.Draw(this.spriteBatch);

            for (int i = 0; i < m_NumPlayers; ++i)
            {
                m_Players[i].Draw(spriteBatch);
            }

            // Count Points
            int numPoints = m_Points.Count;

            spriteBatch.Begin();

            // Particles go first, so grid points are drawn over them.
            m_Particles.Draw(spriteBatch);

            for (int i = 0; i < numPoints; ++i)
            {
                m_Points[i].Draw(spriteBatch);
            }

            float half = gameArea.Width * 0.5f;
            float halfHeight = gameArea.Height * 0.5f;

            if (m_CountDown)
            {
                // Shows the truncated value of 4 minus elapsed time: 0.5 s shows 3, 1.5 s shows 2
                // and 2.5 s shows 1, until the countdown ends at 3 s.
                spriteBatch.DrawString(TextureManager.m_ExLargeFont, ((int)(4.0f-m_countDownTimer)).ToString(),
                    new Vector2(half, halfHeight), Color.White);
            }
            else
            {
                if (m_GameOver)
                {
                    if (m_TimeUp)
                    {
                        spriteBatch.DrawString(TextureManager.m_LargeFont, "TIME UP!", new Vector2(half - 100.0f, halfHeight - 25.0f), Color.White);
                    }
                    else
                    {
                        spriteBatch.DrawString(TextureManager.m_LargeFont, "GAME SET!", new Vector2(half - 100.0f, halfHeight - 25.0f), Color.White);
                    }
                }
                else
                {
                    // GO! stays up for the second between the countdown's end at 3 s and the 4 s
                    // mark.
                    if (m_countDownTimer < 4.0f)
                    {
                        spriteBatch.DrawString(TextureManager.m_ExLargeFont, "GO!",
                        new Vector2(half, halfHeight), Color.White);
                    }

                    // Remaining seconds, truncated toward zero.
                    spriteBatch.DrawString(TextureManager.m_SmallFont, "Time: " + (int)m_TimeLimit, new Vector2(gameArea.X + gameArea.Width - 100.0f, gameArea.Y), Color.White);
                }
            }

            spriteBatch.End();
        }
        #endregion

        #region Helper Functions
        /// <summary>
        /// Fills in the three slot numbers other than index; any index of 3 or more is treated as
        /// 3.
        /// </summary>
        protected void CheckIndex(int index, ref int out1, ref int out2, ref int out3)
        {
            if (index == 0)
            {
                out1 = 1; out2 = 2; out3 = 3;
            }
            else if (index == 1)
            {
                out1 = 0; out2 = 2; out3 = 3;
            }
            else if (index == 2)
            {
                out1 = 0; out2 = 1; out3 = 3;
            }
            else
            {
                out1 = 0; out2 = 1; out3 = 2;
            }
        }

        /// <summary>
        /// For each player: move, clamp, find the grid cell, then act on the point's per-player
        /// states. The cases are checked in this order: blocked by a filled shape, blocked by a
        /// rival line, new trail point, or revisit. A revisit onto a rival line cuts that rival's
        /// trail; otherwise it closes the player's own loop. Each pass ends with the transparency
        /// cooldown and progress-bar particles.
        /// </summary>
        protected void UpdatePlayers(float delta)
        {
            // Declare Ints
            int[] ptIndex = new int[4];
            int maxLength = gameArea.Width / _CELL_SIZE;

            for (int i = 0; i < m_NumPlayers; ++i) // loop through players
            {
                // Indices of the other players
                int otherPlayer1 = 0;
                int otherPlayer2 = 0;
                int otherPlayer3 = 0;

                CheckIndex(i, ref otherPlayer1, ref otherPlayer2, ref otherPlayer3);
                
                m_Players[i].update(gameArea);

                // Only the right and bottom edges are clamped here.
                if (m_Players[i].m_Position.X > (gameArea.X + gameArea.Width))
                {
                    m_Players[i].m_Position.X = gameArea.X + gameArea.Width;
                }
                if (m_Players[i].m_Position.Y > (gameArea.Y + gameArea.Height))
                {
                    m_Players[i].m_Position.Y = gameArea.Y + gameArea.Height;
                }

                // The cast truncates the pixel offset before integer division. With gameArea at
                // (96, 54), 200 columns and a player at (136, 74), the cell is column 10, row 5,
                // index 5 * 200 + 10 = 1010.
                ptIndex[i] = (int)(m_Players[i].m_Position.X - gameArea.X) / _CELL_SIZE;
				ptIndex[i] += (int)((m_Players[i].m_Position.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
				m_Points[ptIndex[i]].CheckPosition(m_Players[i].m_Position, m_Players[i].m_PrevPosition,
					m_Players[i].m_Index, m_Players[i].m_PtColour); // determine if point is on line

                // Walking into a filled block: the point is still logged in the trail, but the
                // player steps back and loses the turn points of the loop in progress.
                if (m_Points[ptIndex[i]].completeShape == true)
                {
                    m_PointsUsed[i].Add(ptIndex[i]);
                    m_Players[i].m_Position = m_Players[i].m_PrevPosition;
                    m_Players[i].ClearTurns();
                }
                // if blocked by another player's line
				else if ((m_Points[ptIndex[i]].states[otherPlayer1] == 1 || m_Points[ptIndex[i]].states[otherPlayer2] == 1 || m_Points[ptIndex[i]].states[otherPlayer3] == 1) &&
					m_Points[ptIndex[i]].states[i] == 0)
				{
                    // A rival's line on a point this player has not claimed blocks the move by
                    // returning the player to the previous position.
                    m_Players[i].m_Position = m_Players[i].m_PrevPosition;
                }
				else if (m_Points[ptIndex[i]].states[otherPlayer1] == 0 && m_Points[ptIndex[i]].states[otherPlayer2] == 0 && 
					m_Points[ptIndex[i]].states[otherPlayer3] == 0 && m_Points[ptIndex[i]].states[i] == 1)
				{ // first draw
					// Only this player owns the point, so it is appended and lastNums stamps the
					// trail length at the time of the visit.
					m_PointsUsed[i].Add(ptIndex[i]);
					m_Points[ptIndex[i]].lastNums[i] = m_PointsUsed[i].Count;
				}
				else if (m_PointsUsed[i].Count != m_Points[ptIndex[i]].lastNums[i]) // same trail
				{
					// Reached when the trail has grown since the point was stamped, for example
					// stamped at 5 while the trail now holds 12. Rivals are checked in CheckIndex
					// order, and only the first one whose line lies here is cut on this frame; the
					// three cut blocks differ only in which rival they use.
					if (m_Points[ptIndex[i]].states[otherPlayer1] == 1) // cross other line
					{
                        // Cutting a rival earns m_BonusAmount, then every point of the rival's
                        // trail is reset and the rival's turns are cleared.
                        GameInfo.AddBonusScore(i, m_BonusAmount);
						m_Players[otherPlayer1].ClearTurns();
						for (int j = 0; j < m_PointsUsed[otherPlayer1].Count; ++j)
						{
							m_Points[m_PointsUsed[otherPlayer1][j]].Reset();
							// If the cut point was in the rival's trail, it has just been reset,
							// so CheckPosition is rerun to give it to this player and it is
							// appended to this player's trail with a fresh stamp.
							if (m_PointsUsed[otherPlayer1][j] == ptIndex[i])
							{
								m_Points[ptIndex[i]].CheckPosition(m_Players[i].m_Position, m_Players[i].m_PrevPosition,
									m_Players[i].m_Index, m_Players[i].m_PtColour);
								m_PointsUsed[i].Add(ptIndex[i]);
								m_Points[ptIndex[i]].lastNums[i] = m_PointsUsed[i].Count;
							}
						}
						m_PointsUsed[otherPlayer1].Clear();
					}
					else if (m_Points[ptIndex[i]].states[otherPlayer2] == 1)
					{
                        GameInfo.AddBonusScore(i, m_BonusAmount);
						m_Players[otherPlayer2].ClearTurns();
						for (int j = 0; j < m_PointsUsed[otherPlayer2].Count; ++j)
						{
							m_Points[m_PointsUsed[otherPlayer2][j]].Reset();
							if (m_PointsUsed[otherPlayer2][j] == ptIndex[i])
							{
								m_Points[ptIndex[i]].CheckPosition(m_Players[i].m_Position, m_Players[i].m_PrevPosition,
									m_Players[i].m_Index, m_Players[i].m_PtColour);
								m_PointsUsed[i].Add(ptIndex[i]);
								m_Points[ptIndex[i]].lastNums[i] = m_PointsUsed[i].Count;
							}
						}
						m_PointsUsed[otherPlayer2].Clear();
					}
					else if (m_Points[ptIndex[i]].states[otherPlayer3] == 1)
					{
                        GameInfo.AddBonusScore(i, m_BonusAmount);
						m_Players[otherPlayer3].ClearTurns();
						for (int j = 0; j < m_PointsUsed[otherPlayer3].Count; ++j)
						{
							m_Points[m_PointsUsed[otherPlayer3][j]].Reset();
							if (m_PointsUsed[otherPlayer3][j] == ptIndex[i])
							{
								m_Points[ptIndex[i]].CheckPosition(m_Players[i].m_Position, m_Players[i].m_PrevPosition,
									m_Players[i].m_Index, m_Players[i].m_PtColour);
								m_PointsUsed[i].Add(ptIndex[i]);
								m_Points[ptIndex[i]].lastNums[i] = m_PointsUsed[i].Count;
							}
						}
						m_PointsUsed[otherPlayer3].Clear();
					}
					else // close the shape
					{
						// No rival is on this point, so the player has come back onto their own
						// trail and the loop is closed.
						int num = m_Players[i].m_TurnPoints.Count;
					
						// A rectangle needs at least three turn points plus the current position,
						// and no shape is scored during the cooldown after the last one.
						if (!m_Transparents[i] && num >= 3)
						{
							CheckShape(m_Players[i], num, i, delta);
						}

                        // The trail is wiped whether or not CheckShape accepted a rectangle, and
                        // the sound below plays either way; on success CheckShape plays the same
                        // effect too.
                        m_Players[i].ClearTurns();
						for (int j = 0; j < m_PointsUsed[i].Count; ++j)
						{
							m_Points[m_PointsUsed[i][j]].Reset();
						}
						m_PointsUsed[i].Clear();
                        SoundManager.PlayEffect(SoundState.CompleteShape);
                    }
				}
				// During the 2.5-second cooldown the player is drawn at alpha 155, then restored
				// to full opacity.
				if (m_Transparents[i])
				{
					m_Timers[i] += delta;
					m_Players[i].m_Colour.A = 155;

					if (m_Timers[i] > 2.5f)
					{
						m_Transparents[i] = false;
						m_Timers[i] = 0.0f;
						m_Players[i].m_Colour.A = 255;
					}
				}

                // Check Progress Bar for collision
                if (m_Hud.m_ProgressRegions[i].m_HasCollided == true)
                {
                    // One particle burst per progress-bar hit; clearing the flag afterwards stops
                    // it repeating next frame.
                    m_Particles.Emit(ParticleType.Random, TextureManager.m_Particle2, m_Hud.m_ProgressRegions[i].m_CollisionPos,
                        360, .3f, 0.0025f, 2f, 1f, 60, 200, Color.Yellow);

                    m_Hud.m_ProgressRegions[i].m_HasCollided = false;
                }
			}
        }

        /// <summary>
        /// Takes the last three turn points (point is the newest, point3 the oldest) and the
        /// current position as point4. The first block handles a horizontal last segment by
        /// comparing X, the second a vertical one by comparing Y. In each block, the winding
        /// decides which corner is the top-left start and which pair of corners goes to the HUD. On
        /// a match it marks every enclosed point as filled and owned by the player, then emits
        /// particles and starts the cooldown.
        /// </summary>
        protected bool CheckShape(PlayerObject pl, int num, int index, float delta)
        {
            Vector2 point = pl.m_TurnPoints[num - 1];
            Vector2 point2 = pl.m_TurnPoints[num - 2];
            Vector2 point3 = pl.m_TurnPoints[num - 3];
            Vector2 point4 = pl.m_Position;

            int distX = 0;
            int distY = 0;

            int loops = 0;

            bool didComplete = false;

            int maxLength = gameArea.Width / _CELL_SIZE;
            int start = 0;

            #region Check Points
            
            // Compare TOP LEFT to point
            if (point4.X < point.X)
            {
                // Example: turns at (100,60), (140,60), (140,100) and position (100,100). point4.X
                // 100 < point.X 140 and point3.Y 60 < 100, so the clockwise test runs and passes;
                // distX and distY are both 40 and point3 is the top-left corner.
                distX = (int)Math.Abs(point4.X - point.X);
                distY = (int)Math.Abs(point3.Y - point.Y);

                // Clockwise
                if (point3.Y < point.Y)
                {
                    if (CheckRectangleCW(point3, point4, point, point2))
                    {
                        m_Hud.AddBlock(pl.m_Index - 1, pl.m_Controller, 1, point3, point, scale, !m_IsAI[index]);

                        // Grid index of the start corner, computed the same way as a player's cell
                        // in UpdatePlayers.
                        start = (int)((point3.X - gameArea.X)  / _CELL_SIZE);
                        start += (int)((point3.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
                        didComplete = true;
                    }
                }
                else // Counter-Clockwise
                {                    
                    // Compare BOTTOM RIGHT to point
                    if (point3.Y > point.Y && CheckRectangleCCW(point4, point, point2, point3))
                    {
                        m_Hud.AddBlock(pl.m_Index - 1, pl.m_Controller, 1, point4, point2, scale, !m_IsAI[index]);

                        start = (int)((point4.X - gameArea.X) / _CELL_SIZE);
                        start += (int)((point4.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
                        didComplete = true;
                    }
                }

                // Fills distX / 4 columns by distY / 4 rows from start; in the example that is 10
                // by 10 points, so the far right column and bottom row are left out.
                if (didComplete == true)
                {
                    loops = distX / _CELL_SIZE;
                    int loops2 = distY / _CELL_SIZE;

                    for (int i = 0; i < loops; ++i)
                    {
                        for (int j = 0; j < loops2; ++j)
                        {
                            // Each point becomes part of a filled block owned by this player,
                            // which makes UpdatePlayers push back any player walking onto it.
                            m_Points[start + i + (j * maxLength)].m_Colour = pl.m_PtColour;
                            m_Points[start + i + (j * maxLength)].completeShape = true;
                            m_Points[start + i + (j * maxLength)].drawVert = true;
                            m_Points[start + i + (j * maxLength)].states[pl.m_Index - 1] = 1;
                            m_Points[start + i + (j * maxLength)].m_posLine = m_Points[start + i + (j * maxLength)].m_Position;
                        }
                    }
                }
            }
            else if (point4.X > point.X) // Compare TOP RIGHT to point
            {
                // Mirror case with the last segment moving right: point2 or point is the top-left
                // corner, depending on the winding.
                distX = (int)Math.Abs(point3.X - point.X);
                distY = (int)Math.Abs(point2.Y - point.Y);

                if (point2.Y < point4.Y) // Clockwise
                {
                    if (CheckRectangleCCW(point2, point3, point4, point))
                    {
                        m_Hud.AddBlock(pl.m_Index - 1, pl.m_Controller, 1, point2, point4, scale, !m_IsAI[index]);

                        start = (int)((point2.X - gameArea.X) / _CELL_SIZE);
                        start += (int)((point2.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
                        didComplete = true;
                    }
                }
                else if (point2.Y > point4.Y) // Counter-Clockwise
                {
                    if (CheckRectangleCW(point, point2, point3, point4))
                    {
                        m_Hud.AddBlock(pl.m_Index - 1, pl.m_Controller, 1, point, point3, scale, !m_IsAI[index]);

                        start = (int)((point.X - gameArea.X) / _CELL_SIZE);
                        start += (int)((point.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
                        didComplete = true;
                    }
                }

                if (didComplete == true)
                {
                    loops = distX / _CELL_SIZE;
                    int loops2 = distY / _CELL_SIZE;

                    for (int i = 0; i < loops; ++i)
                    {
                        for (int j = 0; j < loops2; ++j)
                        {
                            m_Points[start + i + (j * maxLength)].m_Colour = pl.m_PtColour;
                            m_Points[start + i + (j * maxLength)].completeShape = true;
                            m_Points[start + i + (j * maxLength)].drawVert = true;
                            m_Points[start + i + (j * maxLength)].states[pl.m_Index - 1] = 1;
                            m_Points[start + i + (j * maxLength)].m_posLine = m_Points[start + i + (j * maxLength)].m_Position;
                        }
                    }
                }
            }
            #endregion

            #region Check Y Points
            // Vertical last segment. didComplete is not reset, so after a hit in the block above,
            // this block's fill loop also runs with its own distances and the earlier start.
            if (point4.Y < point.Y) // Compare TOP LEFT to point
            {
                distX = (int)Math.Abs(point3.X - point.X);
                distY = (int)Math.Abs(point2.Y - point3.Y);

                // Clockwise
                if (point3.X < point.X)
                {
                    if (CheckRectangleCCW(point3, point4, point, point2))
                    {
                        m_Hud.AddBlock(pl.m_Index - 1, pl.m_Controller, 1, point3, point, scale, !m_IsAI[index]);

                        start = (int)((point3.X - gameArea.X) / _CELL_SIZE);
                        start += (int)((point3.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
                        didComplete = true;
                    }
                }
                else if (point3.X > point.X) // Counter-Clockwise
                {
                    if (CheckRectangleCW(point4, point, point2, point3))
                    {
                        m_Hud.AddBlock(pl.m_Index - 1, pl.m_Controller, 1, point4, point2, scale, !m_IsAI[index]);

                        start = (int)((point4.X - gameArea.X) / _CELL_SIZE);
                        start += (int)((point4.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
                        didComplete = true;
                    }
                }

                if (didComplete == true)
                {
                    loops = distX / _CELL_SIZE;
                    int loops2 = distY / _CELL_SIZE;

                    for (int i = 0; i < loops; ++i)
                    {
                        for (int j = 0; j < loops2; ++j)
                        {
                            m_Points[start + i + (j * maxLength)].m_Colour = pl.m_PtColour;
                            m_Points[start + i + (j * maxLength)].completeShape = true;
                            m_Points[start + i + (j * maxLength)].drawVert = true;
                            m_Points[start + i + (j * maxLength)].states[pl.m_Index - 1] = 1;
                            m_Points[start + i + (j * maxLength)].m_posLine = m_Points[start + i + (j * maxLength)].m_Position;
                        }
                    }
                }
            }
            else if (point4.Y > point.Y) // Compare TOP RIGHT to point
            {
                distX = (int)Math.Abs(point3.X - point.X);
                distY = (int)Math.Abs(point4.Y - point2.Y);

                if (point3.X < point.X) // Clockwise
                {
                    if (CheckRectangleCW(point2, point3, point4, point))
                    {
                        m_Hud.AddBlock(pl.m_Index - 1, pl.m_Controller, 1, point2, point4, scale, !m_IsAI[index]);

                        start = (int)((point2.X - gameArea.X) / _CELL_SIZE);
                        start += (int)((point2.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
                        didComplete = true;
                    }
                }
                else if (point3.X > point.X) // Counter-Clockwise
                {
                    if (CheckRectangleCCW(point, point2, point3, point4))
                    {
                        m_Hud.AddBlock(pl.m_Index - 1, pl.m_Controller, 1, point, point3, scale, !m_IsAI[index]);

                        start = (int)((point.X - gameArea.X) / _CELL_SIZE);
                        start += (int)((point.Y - gameArea.Y) / _CELL_SIZE) * maxLength;
                        didComplete = true;
                    }
                }

                if (didComplete == true)
                {
                    loops = distX / _CELL_SIZE;
                    int loops2 = distY / _CELL_SIZE;

                    for (int i = 0; i < loops; ++i)
                    {
                        for (int j = 0; j < loops2; ++j)
                        {
                            m_Points[start + i + (j * maxLength)].m_Colour = pl.m_PtColour;
                            m_Points[start + i + (j * maxLength)].completeShape = true;
                            m_Points[start + i + (j * maxLength)].drawVert = true;
                            m_Points[start + i + (j * maxLength)].states[pl.m_Index - 1] = 1;
                            m_Points[start + i + (j * maxLength)].m_posLine = m_Points[start + i + (j * maxLength)].m_Position;
                        }
                    }
                }
            }
            
            #endregion

            #region Effect
            // Effects and cooldown fire only when a rectangle was accepted; m_Transparents stops
            // the next loop from scoring for 2.5 seconds.
            if (didComplete)
            {
                m_Particles.Emit(ParticleType.Circle, TextureManager.m_Particle, point4, 360, 1f, delta,
                    2f, 1f, 80, 60, Color.White);
                SoundManager.PlayEffect(SoundState.CompleteShape);
                m_Transparents[index] = true;
            }

			return didComplete;
            #endregion
        }
        #endregion
    }
}
