/*
 * Starts the real Game1 for two frames and checks that it opens on the title: a 1280 by 720 back
 * buffer, the world in PUSH_START, and enough non-black pixels to show the title text was drawn.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace Glare.Tests
{
    public class StartTests
    {
        // Kept open: disposing a Game shuts MonoGame's sound system down for the later tests
        static Game1 _game;

        [Fact]
        public void GameOpensOnTheTitleScreen()
        {
            // The static instance is cleared so the World created here is the one whose state is
            // read after Game1 runs.
            typeof(World).GetProperty("Instance").SetValue(null, null);
            World world = new World();

            _game = new Game1();
            _game.RunOneFrame();
            _game.RunOneFrame();

            Assert.Equal(1280, _game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, _game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.Equal(GlobalStructs.WorldState.PUSH_START, typeof(World).GetField("_worldState",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(world));

            // More than 5000 non-black pixels counts as the title text being drawn, and the
            // failure message reports the count.
            Color[] pixels = new Color[1280 * 720];
            _game.GraphicsDevice.GetBackBufferData(pixels);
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
