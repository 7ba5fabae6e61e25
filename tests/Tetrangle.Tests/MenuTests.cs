/*
 * Runs the title, main, setup, join, pause and game-over screens with keys and pad states. Each
 * test checks which screen shows by reading private fields of MenuState, PauseState and
 * GameOverState by reflection, and enum fields are compared by their names.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tetrangle.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The name of the menu screen now showing, such as Title, Main, Credit, Player or
        /// Controller.
        /// </summary>
        static string MenuScreen(GameDriver d)
        {
            return GameDriver.Get<object>(d.Screen<MenuState>(GameStates.Menu), "state").ToString();
        }

        /// <summary>
        /// The join screen's seats as one string of state names, such as "Ready Ready AI Closed".
        /// </summary>
        static string Seats(GameDriver d)
        {
            return string.Join(" ", GameDriver.Get<System.Array>(d.Screen<MenuState>(GameStates.Menu), "stages").Cast<object>());
        }

        static MenuObject MainMenu(GameDriver d)
        {
            return GameDriver.Get<MenuObject>(d.Screen<MenuState>(GameStates.Menu), "menu");
        }

        [Fact]
        public void MainMenuMovesOpensTheCreditsAndExits()
        {
            GameDriver.Play(d =>
            {
                // Enter leaves the title; then Down, Down, Up, Down moves the pointer 0, 1, 2, 1,
                // 2.
                d.Press(Keys.Enter, Keys.Down, Keys.Down, Keys.Up, Keys.Down);
                Assert.Equal(2, MainMenu(d).m_Pointer);

                d.Press(Keys.Enter);
                Assert.Equal("Credit", MenuScreen(d));
                d.Press(Keys.Space);
                Assert.Equal("Main", MenuScreen(d));

                // Two Downs from 2 give 0, so the pointer wraps past the last item; Up from 0 then
                // wraps to the last item, which quits.
                d.Press(Keys.Down, Keys.Down);
                Assert.Equal(0, MainMenu(d).m_Pointer);
                d.Press(Keys.Up, Keys.Enter);
                Assert.True(d.Exited);
            });
        }

        [Fact]
        public void PlayerSetupKeepsAtMostFourSeatsAndStepsBackARowAtATime()
        {
            GameDriver.Play(d =>
            {
                // Right once on the human row (pointer 1, two humans), then Right three times on
                // the CPU row stops at 2, so at most four seats are filled.
                d.Press(Keys.Enter, Keys.Enter, Keys.Right, Keys.Enter, Keys.Right, Keys.Right, Keys.Right);
                PlayerMenu setup = GameDriver.Get<PlayerMenu>(d.Screen<MenuState>(GameStates.Menu), "playerMenu");
                Assert.Equal(1, setup.m_Pointer);
                Assert.Equal(2, setup.m_AIPointer);

                // Space first steps back from the CPU row to the human row on the same screen; a
                // second Space returns to the main menu.
                d.Press(Keys.Space);
                Assert.Equal("Humans", GameDriver.Get<object>(setup, "m_State").ToString());
                Assert.Equal("Player", MenuScreen(d));
                d.Press(Keys.Space);
                Assert.Equal("Main", MenuScreen(d));
            });
        }

        [Fact]
        public void TheJoinScreenStartsAMatchWithTheChosenSeatsAndTimeFromZeroScores()
        {
            GameDriver.Play(d =>
            {
                // Two humans, one CPU and the second time column lead to the join screen.
                d.Press(Keys.Enter, Keys.Enter, Keys.Right, Keys.Enter, Keys.Right, Keys.Enter, Keys.Right, Keys.Enter);
                Assert.Equal("Controller", MenuScreen(d));
                Assert.Equal("Ready Ready AI Closed", Seats(d));
                // Scores set here must be zeroed when the match starts.
                GameInfo.SetScore(0, 70);
                GameInfo.AddBonusScore(0, 50);

                d.Press(Keys.Enter);

                Assert.Equal(GameStates.Play, d.State);
                Assert.Equal(3, GameInfo.NumberOfPlayers);
                // The second time column gives a 60 second limit.
                Assert.Equal(60f, GameInfo.TimeLimit);
                PlayerObject[] players = GameDriver.Get<PlayerObject[]>(d.Screen<PlayState>(GameStates.Play), "m_Players");
                Assert.Equal(3, players.Length);
                Assert.IsNotType<AIObject>(players[1]);
                Assert.IsType<AIObject>(players[2]);
                Assert.Equal(0, GameInfo.GetScore(0));
                Assert.Equal(0, GameInfo.GetBonusScore(0));
            });
        }

        // One pad's button pressed for one update of the join screen (no pad is plugged in here)
        static void PadPress(MenuState menu, PlayerIndex pad, Buttons button)
        {
            // No real pad is present, so the pad's state is written straight into InputManager for
            // one UpdateController call, then replaced by an empty state.
            InputManager.m_PadState[(int)pad] = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(button), new GamePadDPad());
            menu.UpdateController(0);
            InputManager.m_PadState[(int)pad] = new GamePadState();
        }

        [Fact]
        public void APadThatLeavesTheJoinScreenFreesItsSeatForTheNextPad()
        {
            GameDriver.Play(d =>
            {
                // Three humans, no CPU and the first time column open the join screen.
                d.Press(Keys.Enter, Keys.Enter, Keys.Right, Keys.Right, Keys.Enter, Keys.Enter, Keys.Enter);
                MenuState menu = d.Screen<MenuState>(GameStates.Menu);
                PadPress(menu, PlayerIndex.Two, Buttons.Start);
                PadPress(menu, PlayerIndex.Three, Buttons.Start);
                // Pad Two leaves with B, so Four takes the freed seat. The match then gives Three
                // and Four the second and third players.
                PadPress(menu, PlayerIndex.Two, Buttons.B);
                PadPress(menu, PlayerIndex.Four, Buttons.Start);
                Assert.Equal("Ready Ready Ready Closed", Seats(d));

                d.Press(Keys.Enter);

                Assert.Equal(GameStates.Play, d.State);
                PlayerObject[] players = GameDriver.Get<PlayerObject[]>(d.Screen<PlayState>(GameStates.Play), "m_Players");
                Assert.Equal(PlayerIndex.Three, players[1].m_Controller);
                Assert.Equal(PlayerIndex.Four, players[2].m_Controller);
            });
        }

        static void WaitForPauseMenu(GameDriver d)
        {
            // Menu keys are sent only once the pause screen shows and its m_entering flag has
            // cleared.
            d.RunUntil(() => d.State == GameStates.Pause && !GameDriver.Get<bool>(d.Screen<PauseState>(GameStates.Pause), "m_entering"));
        }

        [Fact]
        public void PauseResumesRestartsGoesToTheTitleAndQuits()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(1, 0);
                PlayerObject p = GameDriver.Get<PlayerObject[]>(play, "m_Players")[0];
                d.Hold(Keys.Right, () => p.m_Position.X >= 160);
                Vector2 moved = p.m_Position;
                float timeLeft = GameDriver.Get<float>(play, "m_TimeLimit");

                // Resume keeps the player where it was, and the time left has not grown while
                // paused.
                d.Press(Keys.Escape);
                WaitForPauseMenu(d);
                d.Press(Keys.Enter);
                Assert.Equal(GameStates.Play, d.State);
                Assert.Equal(moved, p.m_Position);
                Assert.True(GameDriver.Get<float>(play, "m_TimeLimit") <= timeLeft);

                GameInfo.AddBonusScore(0, 10);
                d.Press(Keys.Escape);
                WaitForPauseMenu(d);
                // The second item restarts: the countdown runs again, the player is back at its
                // start, and bonus scores are zeroed.
                d.Press(Keys.Down, Keys.Enter);
                Assert.Equal(GameStates.Play, d.State);
                Assert.True(GameDriver.Get<bool>(play, "m_CountDown"));
                Assert.NotEqual(moved, GameDriver.Get<PlayerObject[]>(play, "m_Players")[0].m_Position);
                Assert.Equal(0, GameInfo.GetBonusScore(0));

                d.Press(Keys.Escape);
                WaitForPauseMenu(d);
                // The third item goes back to the title screen.
                d.Press(Keys.Down, Keys.Down, Keys.Enter);
                Assert.Equal(GameStates.Menu, d.State);
                Assert.Equal("Title", MenuScreen(d));

                // from the tutorial: Up from Resume wraps round to Quit
                d.Press(Keys.Enter, Keys.Down, Keys.Enter);
                Assert.Equal(GameStates.Tutorial, d.State);
                d.Press(Keys.Escape);
                WaitForPauseMenu(d);
                d.Press(Keys.Up, Keys.Enter);
                Assert.True(d.Exited);
            });
        }

        static GameOverState TimeUp(GameDriver d, PlayState play)
        {
            // With 0.2 s left the match times out, and the table appears within 180 frames.
            GameDriver.Set(play, "m_TimeLimit", 0.2f);
            d.RunUntil(() => GameDriver.Get<bool>(play, "m_TimeUp"));
            d.RunUntil(() => d.State == GameStates.GameOver, 180);
            return d.Screen<GameOverState>(GameStates.GameOver);
        }

        [Fact]
        public void GameOverShowsTheTableBestFirstAndOffersReplayMenuAndExit()
        {
            GameDriver.Play(d =>
            {
                PlayState play = d.StartMatch(2, 0);
                // Player index 1 gets a block and player 0 only a 10 point bonus, so the table
                // lists index 1 first.
                HudManager.GetInstance().AddBlock(1, PlayerIndex.Two, 1, Vector2.Zero, new Vector2(40, 80), 0.5f, false);
                GameInfo.AddBonusScore(0, 10);

                GameOverState over = TimeUp(d, play);
                Assert.Equal(new[] { 1, 0 }, GameDriver.Get<int[]>(over, "m_Index"));
                Assert.Equal(new[] { 30 + 60, 10 }, GameDriver.Get<int[]>(over, "m_Scores"));

                // From the first item, Right then two Lefts wraps round to the third item, 2.
                d.Press(Keys.Right, Keys.Left, Keys.Left);
                Assert.Equal(2, GameDriver.Get<int>(over, "m_Pointer"));
                // Right from 2 wraps to the first item, which replays with the same two players,
                // zero bonus and empty columns.
                d.Press(Keys.Right, Keys.Enter);
                Assert.Equal(GameStates.Play, d.State);
                Assert.Equal(2, GameDriver.Get<PlayerObject[]>(play, "m_Players").Length);
                Assert.Equal(0, GameInfo.GetBonusScore(0));
                Assert.Empty(HudManager.GetInstance().m_ProgressRegions[1].m_Blocks);

                TimeUp(d, play);
                // After the replay, one Right picks the second item, which leads to the title.
                d.Press(Keys.Right, Keys.Enter);
                Assert.Equal(GameStates.Menu, d.State);
                Assert.Equal("Title", MenuScreen(d));

                // the arrow is where it was left, on Menu
                TimeUp(d, d.StartMatch(1, 0));
                d.Press(Keys.Right, Keys.Enter);
                Assert.True(d.Exited);
            });
        }
    }
}
