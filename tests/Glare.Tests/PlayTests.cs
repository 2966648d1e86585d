/*
 * Plays a fresh world frame by frame and checks movement, the view, shooting, bullet types, enemy
 * spawning, collisions, bombs, homing, waves, deaths and bosses through public calls and reflected
 * fields. Tests add entities directly with SpawnEnemy and FireBullet and read them from the
 * world's entity array, where bullets take the first NUMBEROFBULLETS slots and enemies the
 * NUMBEROFENEMIES slots after the player. Positions are set relative to a player at about (960,
 * 960). At 16 ms a frame, a bullet covers 15 units per frame, which sets the frame counts in the
 * collision tests.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using B = Glare.GlobalStructs.ControllerButtons;

namespace Glare.Tests
{
    /// <summary> Moving, firing, bombs, enemies, waves, bosses, collisions and deaths. </summary>
    public class PlayTests
    {
        static WorldEntity[] Bullets(TestWorld test)
        {
            // Only live bullets are returned; dead slots stay in the array and are skipped.
            return test.Entities.Take(Settings.NUMBEROFBULLETS).Where(bullet => bullet.Alive).ToArray();
        }

        [Fact]
        public void TheLeftStickMovesThePlayerAndTheViewStaysInsideTheArena()
        {
            TestWorld test = new TestWorld().Play();
            // 300 frames of full right stick (4.8 s) carry the player to the arena's right side.
            for (int i = 0; i < 300; i++)
            {
                test.World.HandleController(1, B.LS, 1, 0, test.GameTime);
                test.Frame();
            }

            // The player ends between 1890 and 1897, held there rather than carried further right.
            Assert.InRange(test.World.GetPlayerPosition().X, 1890, 1897);
            // The view is 1280 by 720. Vertically it centres the player, 960 - 360 = 600, but
            // horizontally it stops with its right edge at 1960, 1960 - 1280 = 680, instead of
            // centring on a player near 1893.
            Assert.Equal(new Vector2(1960 - 1280, 960 - 360), test.World.GetWorldView());
            // Moving leaves live particles behind.
            Assert.Contains(test.Get<GFX.Particle[]>(test.World, "_particles"), particle => particle.IsAlive());
        }

        [Fact]
        public void AParticleMovesEvery200MsAndLivesItsLifespan()
        {
            TestWorld test = new TestWorld().Play();
            // A red particle at (500, 500) heading along +X with a 400 ms lifespan; the test reads
            // it from slot 0 of the particle pool.
            test.World.SpawnParticle(GlobalStructs.ParticleColour.RED, new Vector2(500, 500), new Vector2(1, 0), 400, 0.1f, 0.01f);
            GFX.Particle particle = test.Get<GFX.Particle[]>(test.World, "_particles")[0];

            // 13 frames, 208 ms, and one 1-unit step has been taken.
            test.Frame(13);
            Assert.Equal(new Vector2(501, 500), test.Get<Vector2>(particle, "_position"));
            // One more frame (224 ms) gives a second step.
            test.Frame();
            Assert.Equal(new Vector2(502, 500), test.Get<Vector2>(particle, "_position"));
            // 26 frames in all is 416 ms, past the 400 ms lifespan.
            test.Frame(12);
            Assert.False(particle.IsAlive());
        }

        [Fact]
        public void TheRightStickFiresACountedShotWithTheLaserCue()
        {
            TestWorld test = new TestWorld().Play();
            // Right stick (0, 1) fires at once, without an extra frame.
            test.World.HandleController(1, B.RS, 0, 1, test.GameTime);

            WorldEntity bullet = Assert.Single(Bullets(test));
            Assert.Equal(GlobalStructs.Side.FRIENDLY, bullet.GetSide);
            Assert.Equal(1, test.Director.GetShotsFired());
            test.Frame();
            // Stick Y +1 fires toward smaller screen Y, up from the player's 960.
            Assert.True(bullet.GetPosition.Y < 960);
            // The shot plays the laser cue, held in track slot 0.
            Assert.Equal("laser", test.Get<Microsoft.Xna.Framework.Audio.Cue[]>(test.Get<Audio>(test.World, "_audio"), "_trackCueList")[0].Name);

            // StopCue(1) stops slot 0, so cue ids here are one-based.
            test.Get<Audio>(test.World, "_audio").StopCue(1);
            Assert.True(test.Get<Microsoft.Xna.Framework.Audio.Cue[]>(test.Get<Audio>(test.World, "_audio"), "_trackCueList")[0].IsStopped);
        }

        [Fact]
        public void TriFireIsThreeNormalBulletsInASpreadAndRapidFireIsNormal()
        {
            TestWorld test = new TestWorld().Play();
            // Both fire along +X from the same point; together they add four bullets, the
            // three-way spread plus one for rapid fire.
            test.World.FireBullet(new Vector2(500, 500), new Vector2(1, 0), GlobalStructs.Side.FRIENDLY, GlobalStructs.BulletType.TRI_FIRE);
            test.World.FireBullet(new Vector2(500, 500), new Vector2(1, 0), GlobalStructs.Side.FRIENDLY, GlobalStructs.BulletType.RAPID_FIRE);
            test.Frame();

            WorldEntity[] bullets = Bullets(test);
            Assert.Equal(4, bullets.Length);
            // The special types only shape the firing; every spawned bullet is NORMAL.
            Assert.All(bullets, bullet => Assert.Equal(GlobalStructs.BulletType.NORMAL, bullet.GetBulletType));
            // Four bullets on three distinct Y values, so two of them share a line.
            Assert.Equal(3, bullets.Select(bullet => bullet.GetPosition.Y).Distinct().Count());
            // Each bullet counts as a shot: 3 + 1 = 4.
            Assert.Equal(4, test.Director.GetShotsFired());
        }

        [Fact]
        public void EnemiesSpawnAtTheEdgePointsOrAtAPositionUpToTheDirectorsMaximum()
        {
            TestWorld test = new TestWorld().Play();
            // Spawn point 1 with a zero position puts the enemy at (1860, 961); spawn point 8 uses
            // the given position instead.
            Assert.True(test.World.SpawnEnemy(1, GlobalStructs.AIType.FOLLOW, 20, 200, Vector2.Zero, 0));
            Assert.True(test.World.SpawnEnemy(8, GlobalStructs.AIType.SHOOT_AT, 20, 200, new Vector2(300, 400), 0));
            // Enemies fill the slots right after the player, in spawn order.
            Assert.Equal(new Vector2(1860, 961), test.Entities[Settings.PLAYERENTITYID + 1].GetPosition);
            Assert.Equal(new Vector2(300, 400), test.Entities[Settings.PLAYERENTITYID + 2].GetPosition);

            int spawned = 2;
            // SpawnEnemy returns false once the director's maximum is reached, which ends the
            // loop.
            while (test.World.SpawnEnemy(5, GlobalStructs.AIType.PATH, 20, 200, Vector2.Zero, 0))
            {
                spawned++;
            }
            Assert.Equal(test.Director.GetMaxNumberOfEnemies(), spawned);
            // Only the PATH enemies from the loop count as wave enemies; the first two do not.
            Assert.Equal(spawned - 2, test.World.WaveEnemiesAlive());
        }

        [Fact]
        public void AWallStopsABullet()
        {
            TestWorld test = new TestWorld().Play();
            // Two enemy bullets heading left at y 960; the one from x 100 reaches the left wall
            // within ten frames and dies.
            test.World.FireBullet(new Vector2(100, 960), new Vector2(-1, 0), GlobalStructs.Side.ENEMY, GlobalStructs.BulletType.NORMAL);
            test.World.FireBullet(new Vector2(900, 960), new Vector2(-1, 0), GlobalStructs.Side.ENEMY, GlobalStructs.BulletType.NORMAL);
            test.Frame(10);

            WorldEntity bullet = Assert.Single(Bullets(test));
            // The other has moved 150 units in 10 frames, 15 per frame, and is still alive.
            Assert.Equal(900 - 150, bullet.GetPosition.X);
        }

        [Fact]
        public void ABombRingKillsAndTheKillIsCounted()
        {
            TestWorld test = new TestWorld().Play();
            // Enemy 260 units above the player.
            test.World.SpawnEnemy(8, GlobalStructs.AIType.SHOOT_AT, 20, 200, new Vector2(960, 700), 0);
            // Right trigger fires a bomb.
            test.World.HandleController(1, B.RT, 1, 0, test.GameTime);

            // A bomb is a ring of 64 bullets with slot 0 flagged as bomb, and bomb bullets are not
            // counted as shots.
            Assert.Equal(64, Bullets(test).Length);
            Assert.True(test.World.IsBomb(0));
            Assert.Equal(Settings.STARTINGBOMBS - 1, test.Player.GetBombs);
            Assert.Equal(1, test.Director.GetBombsFired());
            Assert.Equal(0, test.Director.GetShotsFired());

            // 30 frames let the ring reach the enemy; the kill is logged overall, as a bomb kill
            // and under its AI type.
            test.Frame(30);
            Assert.Equal(0, test.World.NumberOfEnemiesAlive());
            Assert.Equal(1, test.Director.GetKills());
            Assert.Equal(1, test.Get<int>(test.Director, "_bombKills"));
            Assert.Equal(1, test.Director.GetKills(GlobalStructs.AIType.SHOOT_AT));
        }

        [Fact]
        public void FriendlyBulletsKillEnemiesAndEnemyBulletsAndContactHurtThePlayer()
        {
            TestWorld test = new TestWorld().Play();
            test.World.SpawnEnemy(8, GlobalStructs.AIType.SHOOT_AT, 20, 200, new Vector2(500, 500), 0);
            // 200 units to the enemy at 15 per frame is about 14 frames, inside the 20 run.
            test.World.FireBullet(new Vector2(300, 500), new Vector2(1, 0), GlobalStructs.Side.FRIENDLY, GlobalStructs.BulletType.NORMAL);
            test.Frame(20);
            Assert.Equal(0, test.World.NumberOfEnemiesAlive());
            Assert.True(test.Director.GetScore() > 0);
            Assert.Equal(1, test.Director.GetKills());

            int damage = test.World.GetEnemyDamage();
            // An enemy bullet 260 units above, moving down onto the player; the hit costs exactly
            // GetEnemyDamage.
            test.World.FireBullet(new Vector2(960, 700), new Vector2(0, 1), GlobalStructs.Side.ENEMY, GlobalStructs.BulletType.NORMAL);
            test.Frame(20);
            Assert.Equal(1000 - damage, test.World.GetPlayerHealth());

            // An enemy with 100000 health sitting on the player survives the contact, so three
            // frames of touching lower health again.
            test.World.SpawnEnemy(8, GlobalStructs.AIType.SHOOT_AT, 100000, 200, new Vector2(960, 960), 0);
            test.Frame(3);
            Assert.True(test.World.GetPlayerHealth() < 1000 - damage);
        }

        [Fact]
        public void HomingBulletsSeekTheNearestEnemy()
        {
            TestWorld test = new TestWorld().Play();
            test.World.SpawnEnemy(8, GlobalStructs.AIType.SHOOT_AT, 20, 200, new Vector2(500, 600), 0);
            test.World.SpawnEnemy(8, GlobalStructs.AIType.SHOOT_AT, 20, 200, new Vector2(1500, 600), 0);
            // SearchForEntity returns the position of the enemy nearest the given point.
            Assert.Equal(new Vector2(500, 600), test.World.SearchForEntity(GlobalStructs.Side.ENEMY, new Vector2(400, 400)));

            // Fired along +X at y 450, it would pass above the enemy at y 600 unless it turned, so
            // one kill shows it homed onto the nearer enemy and not the one at x 1500.
            test.World.FireBullet(new Vector2(400, 450), new Vector2(1, 0), GlobalStructs.Side.FRIENDLY, GlobalStructs.BulletType.HOMING);
            test.Frame(30);
            Assert.Equal(1, test.World.NumberOfEnemiesAlive());
            // With the near enemy dead, the search moves on to the other one.
            Assert.Equal(new Vector2(1500, 600), test.World.SearchForEntity(GlobalStructs.Side.ENEMY, new Vector2(400, 400)));
        }

        [Fact]
        public void TheWaveAdvancesWhenAllAreKilledAndItsNoticeHoldsSpawningBack()
        {
            TestWorld test = new TestWorld().Play();
            // 320 frames (5.12 s) outlast wave one's notice, and enemies have spawned by then.
            test.Frame(320);
            Assert.False(test.World.WaveNotification());
            Assert.True(test.World.NumberOfEnemiesAlive() > 0);

            // Kill every enemy slot and zero the remaining spawn count so the director sees the
            // wave as cleared.
            for (int i = Settings.PLAYERENTITYID + 1; i < Settings.PLAYERENTITYID + 1 + Settings.NUMBEROFENEMIES; i++)
            {
                test.Entities[i].Kill(test.GameTime);
            }
            test.Set(test.Director, "_enemiesToSpawn", 0);
            test.Frame();

            // One frame later the wave is 2 and its notice is up.
            Assert.Equal(2, test.Director.GetWave());
            Assert.True(test.World.WaveNotification());
            // 300 frames (4.8 s) after the advance the notice still holds spawning back; 30 more
            // (5.28 s in all) and enemies appear.
            test.Frame(300);
            Assert.Equal(0, test.World.NumberOfEnemiesAlive());
            test.Frame(30);
            Assert.True(test.World.NumberOfEnemiesAlive() > 0);
        }

        [Fact]
        public void ADeathCostsALifeAndRestartsTheWave()
        {
            TestWorld test = new TestWorld().Play();
            test.Frame(320);
            // Zero health once enemies are out; one frame handles the death.
            test.Set(test.Player, "_health", 0);
            test.Frame();

            // With lives left the game goes on: one life lost, health back to 1000, the death
            // counted, and wave one restarted with its notice and full spawn count.
            Assert.Equal(GlobalStructs.WorldState.GAME, test.State);
            Assert.Equal(Settings.STARTINGLIVES - 1, test.Player.GetLives);
            Assert.Equal(1000, test.World.GetPlayerHealth());
            Assert.Equal(1, test.Director.GetDeaths());
            Assert.Equal(1, test.Director.GetWave());
            Assert.True(test.World.WaveNotification());
            Assert.Equal(test.Director.GetWaveEnemies(), test.Get<int>(test.Director, "_enemiesToSpawn"));
        }

        [Fact]
        public void WaveTenBringsABossWithItsHealthBarFigures()
        {
            TestWorld test = new TestWorld().Play();
            // Nine advances take wave 1 to wave 10.
            for (int wave = 1; wave < 10; wave++)
            {
                test.Director.AdvanceWave(test.GameTime);
            }
            // Run past the notice so the wave's enemies, boss included, can spawn.
            test.Frame(320);

            Assert.True(test.Director.GetBossStatus());
            // The director records which entity slot holds the boss.
            WorldEntity boss = test.Entities[test.Director.GetBossId()];
            Assert.True(boss.Alive);
            Assert.Equal(GlobalStructs.Side.ENEMY, boss.GetSide);
            // The director keeps the boss's starting health for the health bar, and a fresh boss's
            // health matches it.
            Assert.Equal(1000, test.Director.GetStartingBossHealth());
            Assert.Equal(1000, boss.GetHealth);
        }

        [Fact]
        public void ABossStopsWithin400OfThePlayerAndFiresFromItsGuns()
        {
            TestWorld test = new TestWorld().Play();
            // Boss placed 600 units above the player.
            test.World.SpawnEnemy(8, GlobalStructs.AIType.BOSS, 1000, 200, new Vector2(960, 360), 1);
            WorldEntity boss = test.Entities[test.Director.GetBossId()];
            // 300 frames are ample for it to close in; it halts between 395 and 400 units away.
            test.Frame(300);
            Vector2 stopped = boss.GetPosition;
            Assert.InRange((test.World.GetPlayerPosition() - stopped).Length(), 395, 400);
            // Ten more frames leave it where it stopped.
            test.Frame(10);
            Assert.Equal(stopped, boss.GetPosition);

            // A fresh world, with the boss 200 units above the player and already within range.
            test = new TestWorld().Play();
            test.World.SpawnEnemy(8, GlobalStructs.AIType.BOSS, 1000, 200, new Vector2(960, 760), 1);
            // After 34 frames the boss's guns have put three bullets in flight.
            test.Frame(34);
            Assert.Equal(3, Bullets(test).Count(bullet => !float.IsNaN(bullet.GetPosition.X)));
        }
    }
}
