/*
 * Plays the tutorial end to end through GameDriver, answering each finished text prompt with Enter
 * and otherwise stepping one frame, then checks the order of stages, the return to the menu, and
 * the cuts and scores the lesson leaves behind.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tetrangle.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void TheLessonRunsThroughItsStagesAndReturnsToTheMenu()
        {
            GameDriver.Play(d =>
            {
                d.Press(Keys.Enter, Keys.Down);
                // Seeding a bonus score before entering lets the next check show that starting the
                // tutorial resets it.
                GameInfo.AddBonusScore(1, 50);
                d.Press(Keys.Enter);
                Assert.Equal(GameStates.Tutorial, d.State);
                Assert.Equal(0, GameInfo.GetBonusScore(1));
                TutorialState tutorial = d.Screen<TutorialState>(GameStates.Tutorial);
                // Private fields are read by name, so renaming m_Tutorial, m_Tutorials, m_Stage or
                // m_TextEnd breaks this test.
                object lesson = GameDriver.Get<List<BaseTutorial>>(GameDriver.Get<TutorialManager>(tutorial, "m_Tutorial"), "m_Tutorials")[0];
                PlayerObject[] players = GameDriver.Get<PlayerObject[]>(tutorial, "m_Players");

                var stages = new List<string>();
                for (int frame = 0; d.State == GameStates.Tutorial; frame++)
                {
                    // The frame cap turns a stalled lesson into a failure rather than an endless
                    // loop.
                    Assert.True(frame < 8000, "the lesson did not end");
                    string stage = GameDriver.Get<object>(lesson, "m_Stage").ToString();
                    // A stage is recorded only when it differs from the last one, so each stage
                    // appears once per run.
                    if (stages.Count == 0 || stages[stages.Count - 1] != stage) stages.Add(stage);
                    if (GameDriver.Get<bool>(lesson, "m_TextEnd")) d.Press(Keys.Enter);
                    else d.Frames(1);
                }

                Assert.Equal("Start Move Block Wrong WrongExp Correct CutExp Cut TrapExp Trap End", string.Join(" ", stages));
                Assert.Equal(GameStates.Menu, d.State);
                // player 1 cut three times (the first cut, the right shape, the trap), player 2 once
                // (the area the trap is cut around); the crossing erased a trail and scored
                Assert.Equal(3, HudManager.GetInstance().m_ProgressRegions[0].m_Blocks.Count);
                Assert.Single(HudManager.GetInstance().m_ProgressRegions[1].m_Blocks);
                Assert.True(GameInfo.GetBonusScore(0) + GameInfo.GetBonusScore(1) > 0);
                // Player 2's final position must lie inside a completed shape.
                Assert.True(MatchTests.PointAt(tutorial, players[1].m_Position.X, players[1].m_Position.Y).completeShape);
            });
        }
    }
}
