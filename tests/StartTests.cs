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
            Assert.True(Count(run, 100, 100, 200, 118, p => p.R > 200 && p.G > 200 && p.B > 200) > 20);
            Assert.True(Count(run, 100, 120, 200, 138, p => p.R > 200 && p.G < 80 && p.B < 80) > 20);

            bool exited = false;
            run.Game.Exiting += (sender, e) => exited = true;
            run.Press(Microsoft.Xna.Framework.Input.Keys.Escape);
            Assert.True(exited);
        }

        private static int Count(GameRunner run, int left, int top, int right, int bottom, System.Func<Color, bool> match)
        {
            int count = 0;
            for (int x = left; x < right; x++)
                for (int y = top; y < bottom; y++)
                    if (match(run.Pixel(x, y)))
                        count++;
            return count;
        }
    }
}
