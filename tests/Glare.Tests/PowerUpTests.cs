/*
 * Checks power-up pickups, weapon timing, medals, background music and pad rumble in a fresh
 * world. A power-up is forced by writing the director's public _nextPickup field and running one
 * frame, then found among the entity slots after the player and enemies; moving the player onto it
 * collects it. Durations in milliseconds become duration / 16 frames with integer division.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Glare.Tests
{
    /// <summary> Power-ups, medals, music and rumble. </summary>
    public class PowerUpTests
    {
        static WorldEntity SpawnPickup(TestWorld test, GlobalStructs.PowerUpType type)
        {
            test.Director._nextPickup = type;
            test.Frame();
            // Single throws unless exactly one live power-up of the type exists, so a pickup that
            // fails to spawn or spawns twice fails the test.
            return test.Entities.Skip(Settings.PLAYERENTITYID + 1 + Settings.NUMBEROFENEMIES)
                .Single(powerUp => powerUp.Alive && powerUp.GetPowerUpType == type);
        }

        [Fact]
        public void APickedPowerUpSpawnsInTheArenaAndCollectingItHeals()
        {
            TestWorld test = new TestWorld().Play();
            WorldEntity health = SpawnPickup(test, GlobalStructs.PowerUpType.HEALTH);
            // Pickups land within 100 to 1800 on both axes.
            Assert.InRange(health.GetPosition.X, 100, 1800);
            Assert.InRange(health.GetPosition.Y, 100, 1800);
            // healthField stays true while a health pickup is on the field.
            Assert.True(test.Director.healthField);

            // Half health makes the heal visible; moving within 10 units of the pickup and running
            // two frames collects it.
            test.Set(test.Player, "_health", 500);
            test.Player.SetPosition(health.GetPosition + new Vector2(10, 10));
            test.Frame(2);

            Assert.False(health.Alive);
            Assert.False(test.Director.healthField);
            // The heal adds HEALTHREGENAMOUNT and clears the field flag.
            Assert.Equal(500 + Settings.HEALTHREGENAMOUNT, test.World.GetPlayerHealth());
        }

        [Fact]
        public void AWeaponPowerUpGivesTheNextWeaponShownOnTheHudUntilItRunsOut()
        {
            TestWorld test = new TestWorld().Play();
            WorldEntity weapon = SpawnPickup(test, GlobalStructs.PowerUpType.WEAPON);
            // Read before collecting: the HUD's next weapon is what the pickup grants.
            GlobalStructs.BulletType next = test.World.GetNextWeaponType();
            test.Player.SetPosition(weapon.GetPosition + new Vector2(10, 10));
            test.Frame(2);

            Assert.Equal(next, test.Player.GetBulletType);
            Assert.Equal(GlobalStructs.PowerUpStatus.HAS, test.Get<GlobalStructs.PowerUpStatus>(test.World, "_weaponDisplay"));
            // (POWERUPLENGTH - 4000) / 16 frames in, with about 4 s left, the HUD shows
            // RUNNING_OUT.
            test.Frame((Settings.POWERUPLENGTH - 4000) / 16);
            Assert.Equal(GlobalStructs.PowerUpStatus.RUNNING_OUT, test.Get<GlobalStructs.PowerUpStatus>(test.World, "_weaponDisplay"));
            // 5000 / 16 = 312 more frames (4992 ms) pass the end: the HUD is off and bullets are
            // back to NORMAL.
            test.Frame(5000 / 16);
            Assert.Equal(GlobalStructs.PowerUpStatus.FALSE, test.Get<GlobalStructs.PowerUpStatus>(test.World, "_weaponDisplay"));
            Assert.Equal(GlobalStructs.BulletType.NORMAL, test.Player.GetBulletType);
        }

        [Fact]
        public void AWeaponHeldWhenTheWaveAdvancesLastsTheWaveDelayLonger()
        {
            TestWorld test = new TestWorld().Play();
            WorldEntity weapon = SpawnPickup(test, GlobalStructs.PowerUpType.WEAPON);
            test.Player.SetPosition(weapon.GetPosition + new Vector2(10, 10));
            test.Frame(2);
            // The weapon's expiry time, read before the wave advance.
            int until = test.Get<int>(test.Player, "_hasWeaponUntill");
            // Advancing the wave pushes a held weapon's expiry back by WAVEDELAY.
            test.Director.AdvanceWave(test.GameTime);

            Assert.Equal(until + Settings.WAVEDELAY, test.Get<int>(test.Player, "_hasWeaponUntill"));
        }

        [Fact]
        public void AnUncollectedPowerUpExpiresAndCanComeAgain()
        {
            TestWorld test = new TestWorld().Play();
            WorldEntity bomb = SpawnPickup(test, GlobalStructs.PowerUpType.BOMB);
            Assert.True(test.Director.bombField);

            // One frame past POWERUPLIFESPAN: the uncollected pickup dies, its field flag clears
            // and the bomb count is untouched.
            test.Frame(Settings.POWERUPLIFESPAN / 16 + 1);
            Assert.False(bomb.Alive);
            Assert.False(test.Director.bombField);
            Assert.Equal(Settings.STARTINGBOMBS, test.Player.GetBombs);
        }

        [Fact]
        public void AMedalIsAwardedScoredAndQueuedForDisplay()
        {
            TestWorld test = new TestWorld().Play();
            // AddKill(100) followed by one frame is enough to award both medals.
            test.Director.AddKill(100);
            test.Frame();

            Assert.Contains(test.Director._awardedList, medal => medal.name == "Killing Spree");
            Assert.Contains(test.Director._awardedList, medal => medal.name == "Hammer Time!");
            // The score is exactly the sum of the awarded medals' scores.
            Assert.Equal(test.Director._awardedList.Sum(medal => medal.score), test.Director.GetScore());
            // Every awarded medal is also queued for display, in the same order.
            Assert.Equal(test.Director._awardedList, test.Get<System.Collections.Generic.Queue<Medals.Medal>>(test.Director, "_displayList"));
        }

        [Fact]
        public void TheMusicFollowsTheWaveAndStopsAtGameOver()
        {
            TestWorld test = new TestWorld().Play();
            Audio audio = test.Get<Audio>(test.World, "_audio");
            test.Frame(20);
            // BGM 0 plays in wave one; after one advance, index 2 is playing.
            Assert.Equal(0, test.Get<int>(audio, "_currentBGM"));

            test.Director.AdvanceWave(test.GameTime);
            test.Frame(20);
            Assert.Equal(2, test.Get<int>(audio, "_currentBGM"));

            // No lives left and zero health: the game ends and the music cue stops.
            test.Set(test.Player, "_lives", 0);
            test.Set(test.Player, "_health", 0);
            test.Frame();
            Assert.True(test.Get<Microsoft.Xna.Framework.Audio.Cue>(audio, "_BGM").IsStopped);
        }

        [Fact]
        public void BeingHurtRumblesPlayer1sPadForAShortTime()
        {
            TestWorld test = new TestWorld().Play();
            test.World.PlayerHurt();
            // Hurting the player sets a future time at which the rumble stops.
            Assert.True(test.Get<double>(test.World, "_stopVibrationTime") > test.Time);

            test.Frame(20);
            // 20 frames (320 ms) later the rumble has stopped and the time is reset to -1.
            Assert.Equal(-1, test.Get<double>(test.World, "_stopVibrationTime"));
        }
    }
}
