/*
 * Plays real matches through GameDriver. Player 1 is steered with the arrow keys and player 2 with
 * W, A, S and D. Each test then reads PlayState's private fields by reflection, the HudManager
 * singleton's columns of blocks, and GameInfo's scores. PointAt and Blocks turn a screen position
 * or a player number into the grid point or block list that the asserts check. DrawRectangle
 * records the corners the player really reached, since Hold stops a frame after the target
 * position is passed.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tetrangle.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// Index 0 is the first human; with CPUs, their AIObjects follow the humans.
        /// </summary>
        static PlayerObject Player(PlayState play, int index)
        {
            return GameDriver.Get<PlayerObject[]>(play, "m_Players")[index];
        }

        // The grid point under a position, found as PlayState.UpdatePlayers finds it
        internal static Point PointAt(PlayState play, float x, float y)
        {
            // The number of cells in one row of the game area.
            int maxLength = play.gameArea.Width / PlayState._CELL_SIZE;
            // Column from x, then row from y times the row length. This reads m_Points as laid out
            // row by row. For example, with a cell size of 10 and a 100 px wide area, a position
            // 35 px right of and 22 px below the area's corner gives column 3, row 2, index 3 + 2
            // * 10 = 23.
            int index = (int)(x - play.gameArea.X) / PlayState._CELL_SIZE;
            index += (int)((y - play.gameArea.Y) / (float)PlayState._CELL_SIZE) * maxLength;
            return GameDriver.Get<List<Point>>(play, "m_Points")[index];
        }

        /// <summary>
        /// The blocks dropped into one player's column, taken from that player's progress region.
        /// </summary>
        static List<HudObject> Blocks(int player)
        {
            return HudManager.GetInstance().m_ProgressRegions[player].m_Blocks;
        }

        // Player 1 goes Right, Down, Left, then Up until its trail closes; returns the corners
        // (left, top, right, bottom) of the rectangle that this path closes
        static Vector4 DrawRectangle(GameDriver d, PlayerObject p, float right, float down, float left)
        {
            // The top edge is the row the player starts on, read before any key is held.
            float top = p.m_Position.Y;
            d.Hold(Keys.Right, () => p.m_Position.X >= right);
            float x1 = p.m_Position.X;
            d.Hold(Keys.Down, () => p.m_Position.Y >= down);
            float y1 = p.m_Position.Y;
            d.Hold(Keys.Left, () => p.m_Position.X <= left);
            float x2 = p.m_Position.X;
            // The tests take an empty turn list as the sign that the trail has closed and been
            // handled.
            d.Hold(Keys.Up, () => p.m_TurnPoints.Count == 0);
            return new Vector4(x2, top, x1, y1);
        }

        [Fact]
        public void ClosingARectangleCutsItAndDropsABlockIntoThePlayersColumn()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(1, 0);
                PlayerObject p = Player(play, 0);

                // The returned X, Y, Z and W are left, top, right and bottom.
                Vector4 cut = DrawRectangle(d, p, 200, 200, 148);

                Assert.Single(Blocks(0));
                Rectangle block = Blocks(0)[0].m_TexRect;
                // A block is three quarters of the cut on each side. For example, a cut 60 wide
                // and 80 high gives a 45 by 60 block, and a CheckVolume of 45 + 60 = 105.
                Assert.Equal((int)((cut.Z - cut.X) * 0.75f), block.Width);
                Assert.Equal((int)((cut.W - cut.Y) * 0.75f), block.Height);
                Assert.Equal(block.Width + block.Height, HudManager.GetInstance().m_ProgressRegions[0].CheckVolume());
                // A cut sends out particles; the emitter's private list is read as any
                // IEnumerable.
                Assert.NotEmpty(GameDriver.Get<IEnumerable>(GameDriver.Get<ParticleEmitter>(play, "m_Particles"), "_particles"));
                // The middle of the cut is marked complete and owned by player 0 (state 1 in slot
                // 0).
                Point inside = PointAt(play, (cut.X + cut.Z) / 2, (cut.Y + cut.W) / 2);
                Assert.True(inside.completeShape);
                Assert.Equal(1, inside.states[0]);

                // nobody can enter the cut area
                d.Hold(Keys.Right, () => p.m_Position.X >= (cut.X + cut.Z) / 2);
                // Holding Down for 30 frames from above the cut must leave the player no more than
                // one cell below its top edge.
                d.Hold(Keys.Down, 30);
                Assert.True(p.m_Position.Y <= cut.Y + PlayState._CELL_SIZE);

                // the block falls to the bottom of the column
                d.RunUntil(() => Blocks(0)[0].m_IsDead);
                // The test reads m_IsDead as "has landed"; a landed block rests on the viewport's
                // bottom.
                Assert.Equal(Game1.ViewportRect.Bottom, Blocks(0)[0].m_TexRect.Bottom);
            });
        }

        [Fact]
        public void ClosingAShapeThatIsNotARectangleClearsTheTrailWithoutABlock()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(1, 0);
                PlayerObject p = Player(play, 0);

                // a step in the left side: the last three turns and the closing point are no rectangle
                d.Hold(Keys.Right, () => p.m_Position.X >= 220);
                d.Hold(Keys.Down, () => p.m_Position.Y >= 200);
                d.Hold(Keys.Left, () => p.m_Position.X <= 180);
                d.Hold(Keys.Up, () => p.m_Position.Y <= 160);
                d.Hold(Keys.Left, () => p.m_Position.X <= 140);
                d.Hold(Keys.Up, () => p.m_TurnPoints.Count == 0);

                Assert.Empty(Blocks(0));
                // A point inside the closed shape stays unowned, and a point on its path is not
                // marked complete.
                Assert.Equal(0, PointAt(play, 200, 100).states[0]);
                Assert.False(PointAt(play, 200, 150).completeShape);
            });
        }

        [Fact]
        public void AfterACutTheNextRectangleCutsOnlyOnceTheShortWaitIsOver()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(1, 0);
                PlayerObject p = Player(play, 0);

                DrawRectangle(d, p, 160, 160, 130);
                Assert.Single(Blocks(0));
                // After a cut, m_Transparents[0] is set for player 0, and while it is set the next
                // closed rectangle drops no block.
                Assert.True(GameDriver.Get<bool[]>(play, "m_Transparents")[0]);

                d.Hold(Keys.Right, () => p.m_Position.X >= 240);
                DrawRectangle(d, p, 280, 160, 260);
                Assert.Single(Blocks(0));

                // Once the flag clears, a third rectangle cuts again and a second block appears.
                d.RunUntil(() => !GameDriver.Get<bool[]>(play, "m_Transparents")[0]);
                d.Hold(Keys.Right, () => p.m_Position.X >= 320);
                DrawRectangle(d, p, 360, 140, 340);
                Assert.Equal(2, Blocks(0).Count);
            });
        }

        [Fact]
        public void CrossingAnotherTrailErasesItAndGivesTheCrosserTheBonus()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(2, 0);
                PlayerObject p1 = Player(play, 0);
                PlayerObject p2 = Player(play, 1);

                d.Hold(Keys.Right, () => p1.m_Position.X >= 220);
                // Player 1's trail now owns the point at x 160 on its row.
                Assert.Equal(1, PointAt(play, 160, p1.m_Position.Y).states[0]);
                d.Hold(Keys.S, () => p2.m_Position.Y >= 140);
                d.Hold(Keys.D, () => p2.m_Position.X >= 160);
                // Player 2 goes down, right, then up across player 1's trail, crossing it from
                // below.
                d.Hold(Keys.W, () => p2.m_Position.Y < p1.m_Position.Y);

                // The crosser (player index 1) gets 10 bonus points and player 1 gets none. Player
                // 1's trail points and turns are cleared, while player 2's trail owns the crossing
                // point.
                Assert.Equal(10, GameInfo.GetBonusScore(1));
                Assert.Equal(0, GameInfo.GetBonusScore(0));
                Assert.Equal(0, PointAt(play, 200, p1.m_Position.Y).states[0]);
                Assert.Empty(p1.m_TurnPoints);
                Assert.Equal(1, PointAt(play, p2.m_Position.X, p1.m_Position.Y).states[1]);
            });
        }

        [Fact]
        public void RunningIntoAnotherTrailAlongItsDirectionIsBlocked()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(2, 0);
                PlayerObject p1 = Player(play, 0);
                PlayerObject p2 = Player(play, 1);

                d.Hold(Keys.Down, () => p1.m_Position.Y >= 200);
                float end = p1.m_Position.Y;
                // Player 2 ends up 40 px below the end of player 1's downward trail, on the same
                // column, then holds W to run up along it.
                d.Hold(Keys.S, () => p2.m_Position.Y >= end + 40);
                d.Hold(Keys.A, () => p2.m_Position.X <= p1.m_Position.X);
                d.Hold(Keys.W, 40);

                // Player 2 stops one cell below the trail's end. The trail stays, and no bonus is
                // given.
                Assert.Equal(end + PlayState._CELL_SIZE, p2.m_Position.Y);
                Assert.Equal(1, PointAt(play, p1.m_Position.X, 150).states[0]);
                Assert.Equal(0, GameInfo.GetBonusScore(1));
            });
        }

        [Fact]
        public void EachPowerUpReportsItsOwnIndexWhenACutTakesItIn()
        {
            GameDriver.Play(d =>
            {
                // The last argument is the index that CheckPowerUp reports.
                PowerUpObject first = new PowerUpObject(TextureManager.m_Arrow, new Vector2(100, 100), 1, 0, Color.White, 0, 1);
                PowerUpObject second = new PowerUpObject(TextureManager.m_Arrow, new Vector2(300, 100), 1, 0, Color.White, 0, 2);

                // CheckPowerUp returns the index when the object lies inside the box between the
                // two corners, and -1 otherwise.
                Assert.Equal(1, first.CheckPowerUp(new Vector2(90, 90), new Vector2(140, 140)));
                Assert.Equal(2, second.CheckPowerUp(new Vector2(290, 90), new Vector2(340, 140)));
                Assert.Equal(-1, second.CheckPowerUp(new Vector2(90, 90), new Vector2(140, 140)));
            });
        }

        [Fact]
        public void CpuPlayersDrawTrailsAndCutByThemselves()
        {
            GameDriver.Play(d =>
            {
                // A fixed seed makes the CPU's moves the same on every run.
                AIObject.m_random = new System.Random(7);
                PlayState play = d.StartMatch(1, 1);
                PlayerObject cpu = Player(play, 1);
                Assert.IsType<AIObject>(cpu);
                Vector2 start = cpu.m_Position;

                d.Frames(30);
                Assert.NotEqual(start, cpu.m_Position);
                // Within 30 frames the CPU has moved and laid trail points of its own (state 1 in
                // slot 1).
                Assert.Contains(GameDriver.Get<List<Point>>(play, "m_Points"), pt => pt.states[1] == 1);

                // Given up to 3600 frames, the CPU closes a cut by itself, and the human's column
                // stays empty.
                d.RunUntil(() => Blocks(1).Count > 0, 3600);
                Assert.Empty(Blocks(0));
            });
        }

        [Fact]
        public void AColumnReachingTheTopEndsTheGameWithTheTopBonusThenShowsTheTable()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(2, 0);

                // blocks as wide as the column, as cuts of 260 x 300 px drop them
                for (int i = 0; i < 5 && !GameDriver.Get<bool>(play, "m_GameOver"); i++)
                {
                    // Up to five column-wide blocks are dropped, each waited on until it lands,
                    // stopping as soon as the game is over.
                    HudManager.GetInstance().AddBlock(0, PlayerIndex.One, 1, Vector2.Zero, new Vector2(260, 300), 0.5f, false);
                    d.RunUntil(() => Blocks(0)[Blocks(0).Count - 1].m_IsDead || GameDriver.Get<bool>(play, "m_GameOver"));
                }

                Assert.True(GameDriver.Get<bool>(play, "m_GameOver"));
                // The game ends because a column filled up, not because time ran out; the last
                // block sticks out above the screen.
                Assert.False(GameDriver.Get<bool>(play, "m_TimeUp"));
                Assert.True(Blocks(0)[Blocks(0).Count - 1].m_TexRect.Top < 0);
                Assert.Equal(HudManager._TOP_BONUS, GameInfo.GetBonusScore(0));

                // The table appears within 180 frames. It keeps the player order 0, 1, and each
                // score is volume plus bonus.
                d.RunUntil(() => d.State == GameStates.GameOver, 180);
                GameOverState over = d.Screen<GameOverState>(GameStates.GameOver);
                int volume = HudManager.GetInstance().m_ProgressRegions[0].CheckVolume();
                Assert.Equal(volume, GameInfo.GetScore(0));
                Assert.Equal(new[] { 0, 1 }, GameDriver.Get<int[]>(over, "m_Index"));
                Assert.Equal(new[] { volume + HudManager._TOP_BONUS, 0 }, GameDriver.Get<int[]>(over, "m_Scores"));
            });
        }

        [Fact]
        public void AFirstBlockThatLandsAboveTheTopEndsTheGame()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(2, 0);

                // a cut of 100 x 500 px while the big power-up scales blocks by 1.5
                HudManager.GetInstance().ScaleBlock(0, 1.5f, 5);
                HudManager.GetInstance().AddBlock(0, PlayerIndex.One, 1, Vector2.Zero, new Vector2(100, 500), 1.5f, false);
                d.RunUntil(() => Blocks(0)[0].m_IsDead);

                Assert.True(Blocks(0)[0].m_TexRect.Top < 0);
                Assert.True(GameDriver.Get<bool>(play, "m_GameOver"));
            });
        }
    }
}
