/*
 * Starts the game and checks its window title, its 1280 by 720 back buffer, and that Enter moves
 * the menu from Title to Main.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tetrangle.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameOpensOnTheTitleAndEnterShowsTheMainMenu()
        {
            GameDriver.Play(d =>
            {
                // These checks run right after GameDriver's first frame, before any key is
                // pressed.
                Assert.Equal("Tetrangle v0.1", d.Game.Window.Title);
                Assert.Equal(1280, d.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, d.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                MenuState menu = d.Screen<MenuState>(GameStates.Menu);
                Assert.Equal(GameStates.Menu, d.State);
                Assert.Equal("Title", GameDriver.Get<object>(menu, "state").ToString());

                d.Press(Keys.Enter);

                Assert.Equal("Main", GameDriver.Get<object>(menu, "state").ToString());
            });
        }
    }
}
