/*
 * Drives a fresh TestWorld through the title screen, menu and results with single button presses,
 * checking the WorldState, what menu items do to settings and volumes, and the reset between
 * games. Each test builds its own world, so the menu cursor and the director's counters start from
 * the title every time.
 */
using Xunit;
using B = Glare.GlobalStructs.ControllerButtons;

namespace Glare.Tests
{
    /// <summary> Title, menu, exit and results: the flow between the WorldStates. </summary>
    public class FlowTests
    {
        [Fact]
        public void StartOnAnyPadJoinsAsPlayer1AndOtherPadsAreIgnored()
        {
            TestWorld test = new TestWorld();
            // A from pad 2 at the title leaves the state at PUSH_START; START is what moves on.
            test.Press(B.A, 2);
            Assert.Equal(GlobalStructs.WorldState.PUSH_START, test.State);

            // START on pad 3 makes pad 3 player 1, so the A from pad 1 below is ignored and only
            // pad 3 drives the menu.
            test.Press(B.START, 3);
            Assert.Equal(GlobalStructs.WorldState.MENU, test.State);
            Assert.Equal(3, test.World.GetPlayer1Controller());

            test.Press(B.A, 1);
            Assert.Equal(GlobalStructs.WorldState.MENU, test.State);
            // A on the claiming pad picks the first menu item, which starts a game.
            test.Press(B.A, 3);
            Assert.Equal(GlobalStructs.WorldState.GAME, test.State);
        }

        [Fact]
        public void AHeldDownStepsOnceAndBGoesBackToTheTitle()
        {
            TestWorld test = new TestWorld();
            test.Press(B.START);
            // DPADDOWN is sent on five consecutive frames with no release between them, yet the
            // cursor moves only one item, onto the music volume.
            for (int i = 0; i < 5; i++)
            {
                test.Frame();
                test.World.HandleController(1, B.DPADDOWN, 0, 0, test.GameTime);
            }
            // Each A steps the music volume: 0 after the first press, 1 after the second.
            test.Press(B.A);
            Assert.Equal(0, test.Get<int>(test.World, "_musicVolume"));
            test.Press(B.A);
            Assert.Equal(1, test.Get<int>(test.World, "_musicVolume"));

            // B in the menu returns to the title.
            test.Press(B.B);
            Assert.Equal(GlobalStructs.WorldState.PUSH_START, test.State);
        }

        [Fact]
        public void MenuItemsSetVolumesTurnSettingsOnAndOffAndExit()
        {
            TestWorld test = new TestWorld();
            test.Press(B.START);
            // Up from the first item wraps to the last one, Exit, and A there raises the exit
            // flag.
            test.Press(B.DPADUP);
            test.Press(B.A);
            Assert.True(test.World.GetExit());

            // Snapshot of the three static debug settings, so the test can check they are toggled
            // and then restored for the tests that follow.
            bool[] before = { Settings.DRAWTITLESAFE, Settings.DRAWDEBUGINFO, Settings.DRAWBOUNDINGBOXES };
            // Walking up from Exit and pressing A toggles each of the three items above it once.
            for (int i = 0; i < 3; i++)
            {
                test.Press(B.DPADUP);
                test.Press(B.A);
            }
            Assert.Equal(before, new[] { !Settings.DRAWTITLESAFE, !Settings.DRAWDEBUGINFO, !Settings.DRAWBOUNDINGBOXES });
            // Pressing A before each DPADDOWN toggles the same three items back on the way down,
            // ending on Exit again.
            for (int i = 0; i < 3; i++)
            {
                test.Press(B.A);
                test.Press(B.DPADDOWN);
            }
            Assert.Equal(before, new[] { Settings.DRAWTITLESAFE, Settings.DRAWDEBUGINFO, Settings.DRAWBOUNDINGBOXES });

            // Four steps up from Exit pass the three setting items and land on the sound effects
            // volume.
            for (int i = 0; i < 4; i++)
            {
                test.Press(B.DPADUP);
            }
            test.Press(B.A);
            Assert.Equal(0, test.Get<int>(test.World, "_sfxVolume"));
        }

        [Fact]
        public void StartingAGameSpawnsThePlayerAndStartsWaveOne()
        {
            // Play presses START then A, four frames in all.
            TestWorld test = new TestWorld().Play();

            Assert.Equal(GlobalStructs.WorldState.GAME, test.State);
            Assert.Equal(GlobalStructs.Side.FRIENDLY, test.Player.GetSide);
            Assert.Equal(1000, test.World.GetPlayerHealth());
            Assert.Equal(Settings.STARTINGLIVES, test.Player.GetLives);
            Assert.Equal(Settings.STARTINGBOMBS, test.Player.GetBombs);
            Assert.Equal(1, test.Director.GetWave());
            // A new game opens with the wave notice showing.
            Assert.True(test.World.WaveNotification());
            // Background music index 0 is the track for wave one.
            Assert.Equal(0, test.Get<int>(test.Get<Audio>(test.World, "_audio"), "_currentBGM"));
        }

        [Fact]
        public void TheLastDeathShowsTheResultsThenTheMenuAndANewGameStartsClean()
        {
            TestWorld test = new TestWorld().Play();
            // 400 frames (6.4 s) let wave one spawn enemies, so the zero count after the restart
            // below shows they were cleared.
            test.Frame(400);
            // One counted friendly shot, so the test can see shot statistics kept on the results
            // and cleared for the next game.
            test.World.FireBullet(test.World.GetPlayerPosition(), new Microsoft.Xna.Framework.Vector2(1, 0), GlobalStructs.Side.FRIENDLY, GlobalStructs.BulletType.NORMAL);

            // Health is zeroed STARTINGLIVES + 1 times, one frame each, so the last death ends the
            // game; with 3 lives that is four zeroings, and the director still reports 3 deaths.
            for (int death = 0; death <= Settings.STARTINGLIVES; death++)
            {
                test.Set(test.Player, "_health", 0);
                test.Frame();
            }

            Assert.Equal(GlobalStructs.WorldState.MENU, test.State);
            Assert.True(test.Get<bool>(test.World, "_showResults"));
            Assert.Equal(Settings.STARTINGLIVES, test.Director.GetDeaths());
            Assert.Equal(1, test.Director.GetShotsFired());

            // The first A only dismisses the results; the menu stays.
            test.Press(B.A);
            Assert.False(test.Get<bool>(test.World, "_showResults"));
            Assert.Equal(GlobalStructs.WorldState.MENU, test.State);

            // The second A starts a fresh game with the director's counters, the enemies and the
            // lives all reset.
            test.Press(B.A);
            Assert.Equal(GlobalStructs.WorldState.GAME, test.State);
            Assert.Equal(0, test.Director.GetDeaths());
            Assert.Equal(0, test.Director.GetShotsFired());
            Assert.Equal(0, test.World.NumberOfEnemiesAlive());
            Assert.Equal(Settings.STARTINGLIVES, test.Player.GetLives);
        }
    }
}
