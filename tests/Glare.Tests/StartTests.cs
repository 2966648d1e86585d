using Microsoft.Xna.Framework;
using Xunit;

namespace Glare.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameOpensOnTheTitleScreen()
        {
            typeof(World).GetProperty("Instance").SetValue(null, null);
            new World();

            using (Game1 game = new Game1())
            {
                game.RunOneFrame();
                game.RunOneFrame();

                Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, game.GraphicsDevice.PresentationParameters.BackBufferHeight);

                Color[] pixels = new Color[1280 * 720];
                game.GraphicsDevice.GetBackBufferData(pixels);
                int lit = 0;
                foreach (Color pixel in pixels)
                {
                    if (pixel != Color.Black)
                    {
                        lit++;
                    }
                }
                Assert.True(lit > 5000, "title text drawn: " + lit);
            }
        }
    }
}
