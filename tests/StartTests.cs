/*
 * Starts the game through GameRunner and checks the title screen: its state name, the clear color,
 * white and red text strips, and that Escape raises the game's Exiting event.
 */
using System.Drawing;
using Xunit;

namespace ElementalGame.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleScreenShowsItsMenuOverTheClear()
        {
            GameRunner run = new GameRunner();

            Assert.Equal("TITLE_SCREEN", run.State);
            Assert.Equal(Color.FromArgb(100, 149, 237), run.Pixel(5, 5));
            // "EleMental!" in white at (100, 100), "Press Start" in red below it.
            Assert.True(run.Count(100, 100, 100, 18, GameRunner.White) > 20);
            // Red is matched by thresholds, not one exact color.
            Assert.True(run.Count(100, 120, 100, 18, p => p.R > 200 && p.G < 80 && p.B < 80) > 20);

            bool exited = false;
            // The handler must be attached before the key press, or the event is missed.
            run.Game.Exiting += (sender, e) => exited = true;
            run.Press(Microsoft.Xna.Framework.Input.Keys.Escape);
            Assert.True(exited);
        }
    }
}
