/*
 * Drives the game's pacing from one Update call per frame. Update counts time since the player was
 * hurt, advances the wave once the spawn budget is spent and no enemies are alive, and spawns
 * enemy groups through World.Instance while budget remains. It then recomputes a difficulty score,
 * damage values, wave size and enemy speed from kills, deaths and health, grows power-up weights,
 * rolls the next pickup and weapon, and checks medal thresholds. Game code reports events through
 * methods such as AddKill, AddShot, AddDeath, PlayerHurt, PlayerMoved and the power-up callbacks,
 * which reset the counters and medal flags that Update reads. Reset returns the main counters,
 * weights and medal flags to their starting values.
 */
using System ;
using System.Collections.Generic ;
using System.Linq ;
using Microsoft.Xna.Framework ;
using Microsoft.Xna.Framework.Audio ;
using Microsoft.Xna.Framework.Content ;
using Microsoft.Xna.Framework.GamerServices ;
using Microsoft.Xna.Framework.Graphics ;
using Microsoft.Xna.Framework.Input ;
using Microsoft.Xna.Framework.Media ;

namespace Glare
{
      /// <summary>
      /// Holds the pacing state for one game session; its public fields can be read and written
      /// from outside, while most counters change only through the event methods below.
      /// </summary>
      class Director
      {


    /// <summary>
    /// Largest difficulty score seen since the last Reset; it is updated before the score is
    /// floored at 1.
    /// </summary>
    public double _highestDifficulty = 0;
    /// <summary>
    /// Power-up kind chosen by the roll in Update and waiting to be placed; while it is not NONE no
    /// new roll happens, and PowerUpSpawned sets it back to NONE.
    /// </summary>
    public GlobalStructs.PowerUpType _nextPickup = GlobalStructs.PowerUpType.NONE;
    public int _nextLevel = 0;

    /// <summary>
    /// Weights for the five pickup kinds, each grown by a small step per Update call while its
    /// condition holds and capped at 1. Multiplied by 100 they form consecutive bands of the pickup
    /// roll, and PowerUpSpawned zeroes the weight of the kind just placed.
    /// </summary>
    public float healthProb = 0.0f;
    public float bulletsProb = 0.0f;
    public float lifeProb = 0.0f;
    public float speedProb = 0.0f;
    public float bombProb = 0.0f;
    private float _triProb = 0.0f;
    private float _rapidProb = 0.0f;
    private float _homingProb = 0.0f;
    private GlobalStructs.BulletType _nextWeapon = GlobalStructs.BulletType.NONE;


    /// <summary>
    /// True while a pickup of that kind is on the field, which blocks rolling the same kind;
    /// PowerUpSpawned sets it and PowerUpObtained or PowerUpExpired clears it.
    /// </summary>
    public bool healthField = false;
    public bool bulletsField = false;
    public bool lifeField = false;
    public bool speedField = false;
    public bool bombField = false;

    /// <summary>
    /// Set once a boss spawn succeeds so a boss wave has one boss at a time; AdvanceWave, AddDeath
    /// and BossDies clear it.
    /// </summary>
    private bool _bossSpawned = false;
    // Variables changed by difficulty
    private double _difficulty = 1.0;
    /// <summary>
    /// Label picked from the difficulty score's range in each Update and returned by
    /// GetDifficultyName.
    /// </summary>
    public string _difficultyName = "Easy";
    public int _playerResistance = 10;
    public int _enemyResistance = 100;
    public double _playerDamage = 60;
    public double _enemyDamage = 10;
    public int _numberOfEnemies = 5;
    public int _enemyLineOfSight = 150;

    //Spawning control
    //This class is responsable for spawning initially.
    int _enemiesPerWave = 50; // to spawn first by default.
    /// <summary>
    /// Remaining spawn budget for the current wave, refilled from _enemiesPerWave by AdvanceWave
    /// and AddDeath. Each spawner subtracts its cost only when World.Instance.SpawnEnemy reports
    /// success, so a multi-enemy group can push the budget below 0.
    /// </summary>
    int _enemiesToSpawn = 50;
    //Maximum number of enemies on the activre screen, based on waves since last death
    private int _maxEnemiesOnScreen = 20;
    /// <summary>
    /// Copied from World.Instance.NumberOfEnemiesAlive at the start of each Update.
    /// </summary>
    private int _enemiesAlive = 0;
    // Enemy speedup based on how long since enemy hurtPlayer
    private float _enemySpeed = 1.0f;

    //Control level statistics
    private int _enemiesKilled = 0;
    /// <summary>
    /// Together with _enemiesKilled these are the session totals; _timesDied lowers the player
    /// level used by the damage and wave-size formulas, and _score grows through AddScore and medal
    /// awards.
    /// </summary>
    private int _shotsFired = 0;
    private int _timesDied = 0;
    private int _score = 0;
    private int _bossKills = 0;
    /// <summary>
    /// Milliseconds since the last spawn check; compared with _spawnRate in Update.
    /// </summary>
    private int _timeSinceLastSpawn = 0;

    //Timing Statistics
    private int _bombsFired = 0;
    /// <summary>
    /// Streak counts compared with medal requirements in UpdateMedals: kill counts grow in AddKill
    /// and the wave count in AdvanceWave; AddDeath zeroes the death streaks and PlayerHurt the
    /// damage streak.
    /// </summary>
    private int _killsSinceLastDeath = 0;
    private int _killsSinceLastDamage = 0;
    private int _wavesSinceLastDeath = 0;
    /// <summary>
    /// Millisecond timers grown by frame time; PlayerMoved and AddShot zero the move and fire
    /// timers, PlayerHurt pulls the hurt timer back, and the hurt timer also sets enemy speed.
    /// </summary>
    private int _timeSinceLastMove = 0;
    private int _timeSinceLastFire = 0;
    private int _timeSinceLastHurt = 0;

    /// <summary>
    /// Source of the medal definitions and their awarded flags; UpdateMedals awards medals and the
    /// event methods re-arm them by clearing those flags.
    /// </summary>
    private Medals _medals = new Medals();
    /// <summary>
    /// Every medal awarded since Reset, in award order.
    /// </summary>
    public List<Medals.Medal> _awardedList = new List<Medals.Medal>();
    /// <summary>
    /// Medals waiting on screen; Draw shows all of them and UpdateMedals removes the oldest after
    /// each display interval.
    /// </summary>
    private Queue<Medals.Medal> _displayList = new Queue<Medals.Medal>();
    private int _wave = 1;
    /// <summary>
    /// Milliseconds since the front medal began showing; AwardMedal zeroes it when the queue was
    /// empty, so the first medal gets the full 2000 ms.
    /// </summary>
    private int _medalDisplayTimer = 0;
    private int _medalDisplayRate = 2000;
    private int _spawnRate = 500; // this is time between spawns now. Used to cap rate at which massive groups spawn.




    public float _powerUpRate = 5f;

    /// <summary>
    /// Game-time millisecond stamps before which each pickup kind may not be chosen; PowerUpSpawned
    /// sets each one to the spawn time plus that kind's Settings delay.
    /// </summary>
    private int _healthCanSpawn = 0;
    private int _weaponCanSpawn = 0;
    private int _bombCanSpawn = 0;
    private int _lifeCanSpawn = 0;
    private int _speedCanSpawn = 0;

    /// <summary>
    /// Set when at least one enemy of a vertical or horizontal path line spawns; blocks another
    /// line of that orientation until Update sees no wave enemies alive.
    /// </summary>
    private bool _vpathWaveSpawned = false;
    private bool _hpathWaveSpawned = false;

    /// <summary>
    /// Mirrors _nextWeapon after each Update and is read through GetCurrentWeaponType.
    /// </summary>
    private GlobalStructs.BulletType _currentWeapon = GlobalStructs.BulletType.NORMAL;

    //Medal statistics
    private int _bombKills = 0;
    /// <summary>
    /// Stored by SetBossId and returned by GetBossId.
    /// </summary>
    private int _bossId = 0;
    /// <summary>
    /// Boss health at spawn, 100 times the wave number, for example 1000 on wave 10.
    /// </summary>
    private int _startingBossHealth = 0;

    // Variables for kills per enemy type
    private int _wafflekills = 0;
    private int _pinktrianglekills = 0;
    private int _waveenemykills = 0;
    private int _greenflykills = 0;
    private int _turretkills = 0;
    private int _orbitKills = 0;
    private int _boss1kills = 0;
    private int _boss2kills = 0;
    private int _boss3kills = 0;
    private int _boss4kills = 0;
    private int _boss5kills = 0;

    /// <summary>
    /// Pairs a medal name with its score value.
    /// </summary>
    public struct Medal
    {
        public Medal(string name, int score)
        {
            this.name = name;
            this.score = score;
        }
        public string name;
        public int score;
    }
  

    public GlobalStructs.BulletType GetCurrentWeaponType()
    {
        return _currentWeapon;
    }

    public int GetBombsFired()
    {
        return _bombsFired;
    }

    /// <summary>
    /// Step order matters: wave advance and spawning use the alive count read first, the difficulty
    /// score uses the damage and wave-size values left by the previous call before they are
    /// recomputed, and medal checks run last on the settled counters.
    /// </summary>
    public void Update(GameTime gameTime)
    {
       _enemiesAlive = World.Instance.NumberOfEnemiesAlive();

        // Grows by frame time; PlayerHurt takes 10 s off, and the speed formula below reads it in
        // whole seconds.
        _timeSinceLastHurt += gameTime.ElapsedGameTime.Milliseconds;
        // A wave ends only when its budget is spent and the screen is clear; AdvanceWave refills
        // the budget from _enemiesPerWave as it stood after the previous call.
        if (_enemiesToSpawn <= 0 && _enemiesAlive == 0)
        {
            AdvanceWave(gameTime);
        }


        // Once no path-wave enemies remain, a new line of either orientation may spawn.
        if (World.Instance.WaveEnemiesAlive() == 0)
        {
            _vpathWaveSpawned = false;
            _hpathWaveSpawned = false;
        }

        // Spawning is checked once the timer passes _spawnRate milliseconds, and the timer
        // restarts whether or not anything spawns.
        _timeSinceLastSpawn += gameTime.ElapsedGameTime.Milliseconds;
        if (_timeSinceLastSpawn > _spawnRate)
        {
            _timeSinceLastSpawn = 0;
            // The cap here is Settings.NUMBEROFENEMIES, not _maxEnemiesOnScreen, and some budget
            // must be left.
            if (_enemiesAlive < Settings.NUMBEROFENEMIES && _enemiesToSpawn > 0)
            {
                // Spawn Enemies
                if(!World.Instance.WaveNotification())
                {
                    // Nothing spawns while World.Instance.WaveNotification() is true; the spawn
                    // timer has already been reset by then.
                    SpawnEnemies();
                }
            }
        }


        // Check if "_enemiesKilled < 0" and set to 0 if so
        if (_enemiesKilled < 0)
        {
            // Math.Log of a negative count gives NaN in the formulas below; at exactly 0 it gives
            // negative infinity, which Math.Atan turns into -π/2.
            _enemiesKilled = 0;
        }

      // Integer division truncates _enemiesPerWave / 5 and _maxEnemiesOnScreen / 5. With the
      // starting values 10, 60, 50, 1.0 and 20 this is 2 - 0.67 + 10 + 5 + 4 = 20.33, which falls
      // in the Brave range.
      _difficulty = _enemyDamage / 5 - _playerDamage / 90 + _enemiesPerWave / 5 + _enemySpeed * 5 + _maxEnemiesOnScreen / 5;
        if (_difficulty > _highestDifficulty)
        {
            _highestDifficulty = _difficulty;
        }
      // The peak was already taken, so this floor affects only the current score, the label and
      // the AddScore multiplier.
      if (_difficulty < 1)
      {
          _difficulty = 1;
      }
      // The ranges are half-open and checked in turn; a score of 260 or more matches none of them,
      // so the previous label stays.
      if (_difficulty < 5)
      {
          _difficultyName = "Easy";
      }
      if (_difficulty >= 5 && _difficulty < 15)
      {
          _difficultyName = "Normal";
      }
      if (_difficulty >= 15 && _difficulty < 30)
      {
          _difficultyName = "Brave";
      }
      if (_difficulty >= 30 && _difficulty < 45)
      {
          _difficultyName = "Hard";
      }
      if (_difficulty >= 45 && _difficulty < 60)
      {
          _difficultyName = "Heroic";
      }
      if (_difficulty >= 60 && _difficulty < 90)
      {
          _difficultyName = "Legendary";
      }
      if (_difficulty >= 90 && _difficulty < 105)
      {
          _difficultyName = "You Will Fail!";
      }
      if (_difficulty >= 105 && _difficulty < 130)
      {
          _difficultyName = "Hall Of Fame Inductee";
      }
      if (_difficulty >= 130 && _difficulty < 150)
      {
          _difficultyName = "Is This Even Possible?";
      }
      if (_difficulty >= 150 && _difficulty < 170)
      {
          _difficultyName = "Getting A Bit Crazy Huh?";
      }
      if (_difficulty >= 170 && _difficulty < 210)
      {
          _difficultyName = "Wow, You're Getting Quite Far";
      }
      if (_difficulty >= 210 && _difficulty < 230)
      {
          _difficultyName = "Mythic";
      }
      if (_difficulty >= 230 && _difficulty < 260)
      {
          _difficultyName = "I Can't Get This Far!";
      }
        // Kills minus 100 per death; it goes negative when deaths outweigh kills, which turns the
        // atan terms below negative.
        double playerLevel=_enemiesKilled - (_timesDied * 100);
        // Health term subtracted from the wave size below: 20 at zero health, falling toward 20 -
        // 10π (about -11.4) as health grows, because Math.Atan approaches π/2.
        double death = 20 - 20 * (Math.Atan(World.Instance.GetPlayerHealth() / 500));
        _enemyDamage = Math.Atan(Math.Log(_enemiesKilled) / 2 + 0.8) * 120  - Math.Atan(2.9 - Math.Log(World.Instance.GetPlayerHealth() / 1000 + 1)) * 50 ;
        // Enemy damage follows player level as 25 * atan(level / 400) + 5: level 400 gives 25 *
        // 0.785 + 5 ≈ 24.6, level 0 gives 5, and the value stays between about -34.3 and 44.3.
        _enemyDamage = 25*Math.Atan((playerLevel /400)) + 5;
        // With no kills the Math.Log term is negative infinity, so the atan term is -π/2 and adds
        // about 141.4; as kills grow, the subtracted term rises toward 90 * π/2.
        _playerDamage = (4.0 - Math.Log(World.Instance.GetPlayerHealth() / 1000 + 1)) * 60 - Math.Atan(Math.Log(_enemiesKilled) / 3 + 0.3) * 90;
      Math.Log(World.Instance.GetPlayerHealth() / 1000 + 1);
        // _timeSinceLastHurt / 1000 is integer division, so speed moves in one-second steps: 0 s
        // gives atan(-0.5) + 1 ≈ 0.54 (raised to 0.9 below), 10 s gives 1.0, 30 s gives about
        // 1.79, and the limit is about 2.57.
        _enemySpeed = (float)(Math.Atan((_timeSinceLastHurt/1000-10f)/20f) + 1);
      if (_enemySpeed < 0.9)
      {
          _enemySpeed = 0.9f;
      }



      // Things affecting number of enemies per wave:
      // -player number of kills with no deaths. Not very large. Just to add a tiny bit of variety.
      // - Wave number
      // - Player Health
      // Things affecting level of enemies:
      // Number of deaths. 
        _enemiesPerWave = (int)(100.0 * Math.Atan(playerLevel / 500)) + _wave - (int)death;
        _spawnRate = (int)(500 - (500 * Math.Log(_difficulty / 10)));
        _spawnRate = 0;
        // The wave size is held in 100..500. For example, level 500 on wave 5 with a health term
        // of 10 gives 78 + 5 - 10 = 73, which is raised to 100.
        if (_enemiesPerWave > 500)
        {
            _enemiesPerWave = 500;
        }
        if (_enemiesPerWave < 100)
        {
            _enemiesPerWave = 100;
        }


      // Grows with waves survived since the last death: 15 waves give (int)(40 * 0.785) = 31. The
      // result is clamped to at least 10 and at most Settings.NUMBEROFENEMIES and is read here
      // only through GetMaxNumberOfEnemies.
      _maxEnemiesOnScreen = (int)(40 * Math.Atan(_wavesSinceLastDeath / 15.0f));
      if (_maxEnemiesOnScreen < 10)
      {
          _maxEnemiesOnScreen = 10;
      }
      if (_maxEnemiesOnScreen > Settings.NUMBEROFENEMIES)
      {
          _maxEnemiesOnScreen = Settings.NUMBEROFENEMIES;
      }
      
        // Weights grow per Update call, not per second, so their rate follows the call rate;
        // health grows only at 500 health or less, and extra life only below 250.
        if (World.Instance.GetPlayerHealth() <= 500) { healthProb += 0.01f; }
        if (_enemiesPerWave >= 50)
        {
            speedProb += 0.002f;
        }
        if (_enemiesPerWave >= 50)
            {
                bulletsProb += 0.002f;
            }
        if (_enemiesPerWave >= 40)
        {
            bombProb += 0.001f;
        }
         if (_enemiesPerWave >= 100)
        {
            _rapidProb += 0.002f;
    }
         if (_enemiesPerWave >= 50)
        {
            _homingProb += 0.002f;
    }
         if (_enemiesPerWave >= 50)
        {
            _triProb += 0.002f;
        }
        if (World.Instance.GetPlayerHealth() < 250)
        {
            lifeProb += 0.001f;
        }

        // Check for overflow in probabilities
        if (healthProb > 1f) { healthProb = 1f; }
        if (bulletsProb > 1f) { bulletsProb = 1f; }
        if (lifeProb > 1f) { lifeProb = 1f; }
        if (speedProb > 1f) { speedProb = 1f; }
        if (bombProb > 1f) { bombProb = 1f; }
        if (_triProb > 1f) { _triProb = 1f; }
        if (_rapidProb > 1f) { _rapidProb = 1f; }
        
      // A new pickup is rolled only while none is pending.
      if(_nextPickup==GlobalStructs.PowerUpType.NONE)
      {
          // This reaches 5 when every weight is capped, so at most 500 roll values can select a
          // pickup.
          float totalProb = healthProb + bulletsProb + lifeProb + speedProb + bombProb;
          int whatSpawn = World.Instance.RandomNumber(500);
          // A roll of 0 never selects. The bands lie end to end in the order health, weapon, life,
          // speed, bomb: with healthProb 0.2 and bulletsProb 0.1, rolls 1..20 pick health and
          // 21..30 pick weapon.
          if (whatSpawn <= totalProb * 100 && whatSpawn != 0)
          {
              if (whatSpawn <= healthProb * 100)
              {
                  // If the chosen kind is already on the field or still in its delay, nothing is
                  // picked and the roll repeats on the next call.
                  if (!healthField && _healthCanSpawn<= gameTime.TotalGameTime.TotalMilliseconds)
                  {
                      _nextPickup = GlobalStructs.PowerUpType.HEALTH;
                  }
              }
              else if (whatSpawn > healthProb * 100 && whatSpawn <= (healthProb + bulletsProb) * 100)
              {
                  if (!bulletsField && _weaponCanSpawn <= gameTime.TotalGameTime.TotalMilliseconds)
                  {
                      _nextPickup = GlobalStructs.PowerUpType.WEAPON;
                  }
              }
              else if (whatSpawn > (healthProb + bulletsProb) * 100 && whatSpawn <= (healthProb + bulletsProb + lifeProb) * 100)
              {
                  if (!lifeField && _lifeCanSpawn <= gameTime.TotalGameTime.TotalMilliseconds)
                  {
                      _nextPickup = GlobalStructs.PowerUpType.LIFE;
                  }
              }
              else if (whatSpawn > (healthProb + bulletsProb + lifeProb) * 100 && whatSpawn <= (healthProb + bulletsProb + lifeProb + speedProb) * 100)
              {
                  if (!speedField && _speedCanSpawn <= gameTime.TotalGameTime.TotalMilliseconds)
                  {
                      _nextPickup = GlobalStructs.PowerUpType.SPEED;
                  }
              }
              else if(whatSpawn > (healthProb + bulletsProb + lifeProb + speedProb) * 100 && whatSpawn <= (healthProb + bulletsProb + lifeProb + speedProb + bombProb) * 100 && !bombField)
              {
                  // For bomb, the on-field check sits in the band test above, so a blocked bomb
                  // roll also picks nothing.
                  if (_bombCanSpawn <= gameTime.TotalGameTime.TotalMilliseconds)
                  {
                      _nextPickup = GlobalStructs.PowerUpType.BOMB;
                  }
              }
          }
                                               
      }

     // Random Weapon
        if(_nextWeapon == GlobalStructs.BulletType .NONE)
        {
            // Rolls below 100, from 100 to 199 and from 200 to 299 give tri-fire, rapid-fire and
            // homing; any other roll leaves NONE and the roll repeats on the next call.
            int whatWeapon = World.Instance.RandomNumber(300);
            if (whatWeapon < 100)
            {
                _nextWeapon = GlobalStructs.BulletType.TRI_FIRE;
            }
            else if (whatWeapon >= 100 && whatWeapon < 200)
            {
                _nextWeapon = GlobalStructs.BulletType.RAPID_FIRE;
            }
            else if (whatWeapon >= 200 && whatWeapon < 300)
            {
                _nextWeapon = GlobalStructs.BulletType.HOMING;
            }
        }
        // Copied on every call, so the current weapon changes as soon as WeaponObtained clears
        // _nextWeapon and a new roll lands.
        _currentWeapon = _nextWeapon;


        // Runs after this call's statistics are settled.
        UpdateMedals(gameTime);
    }

    /// <summary>
    /// Advances the display, idle and no-fire timers, then checks each medal not yet awarded
    /// against the counter for its type. A medal is awarded once per arming, and the event methods
    /// re-arm medals by clearing the flag.
    /// </summary>
    private void UpdateMedals(GameTime gameTime)
    {
        _medalDisplayTimer += gameTime.ElapsedGameTime.Milliseconds;
        _timeSinceLastMove += gameTime.ElapsedGameTime.Milliseconds;
        _timeSinceLastFire += gameTime.ElapsedGameTime.Milliseconds;
        for (int i = 0; i < _medals._medalList.Count; i++)
        {
            switch (_medals._medalList[i].medal.medalType)
            {
                case Medals.MedalType.KILL_STREAK:
                    if (!_medals._medalList[i].awarded && _killsSinceLastDeath >= _medals._medalList[i].medal.requirement)
                    {
                        _medals._medalList[i].awarded = true;
                        AwardMedal(i);

                    }
                    break;
                case Medals.MedalType.WAVE_STREAK:
                    if (!_medals._medalList[i].awarded && _wavesSinceLastDeath >= _medals._medalList[i].medal.requirement)
                    {
                        _medals._medalList[i].awarded = true;
                        AwardMedal(i);
                    }
                    break;
                // NOT_MOVING and NO_FIRING requirements are compared with millisecond timers; the
                // other types are compared with counts.
                case Medals.MedalType.NOT_MOVING:
                    if (!_medals._medalList[i].awarded && _timeSinceLastMove >= _medals._medalList[i].medal.requirement)
                    {
                        _medals._medalList[i].awarded = true;
                        AwardMedal(i);
                    }
                    break;
                case Medals.MedalType.NO_FIRING:
                    if (!_medals._medalList[i].awarded && _timeSinceLastFire >= _medals._medalList[i].medal.requirement)
                    {
                        _medals._medalList[i].awarded = true;
                        AwardMedal(i);
                    }
                    break;
                case Medals.MedalType.NO_DAMAGE_STREAK:
                    if (!_medals._medalList[i].awarded && _killsSinceLastDamage >= _medals._medalList[i].medal.requirement)
                    {
                        _medals._medalList[i].awarded = true;
                        AwardMedal(i);
                    }
                    break;
                case Medals.MedalType.BOMB_KILLS:
                    if (!_medals._medalList[i].awarded && _bombKills >= _medals._medalList[i].medal.requirement)
                    {
                        _medals._medalList[i].awarded = true;
                        AwardMedal(i);
                    }
                    break;
                case Medals.MedalType.BOSS:
                    if (!_medals._medalList[i].awarded && _bossKills >= _medals._medalList[i].medal.requirement)
                    {
                        _medals._medalList[i].awarded = true;
                        AwardMedal(i);
                    }
                    break;
                case Medals.MedalType.TOTAL_KILLS:
                    if (!_medals._medalList[i].awarded && _enemiesKilled >= _medals._medalList[i].medal.requirement)
                    {
                        _medals._medalList[i].awarded = true;
                        AwardMedal(i);
                    }
                    break;
                // Medal types without a case here are never awarded by this loop.
                default:
                    break;
            }
        }
        // Pop a medal from the display if needed
        if (_medalDisplayTimer > _medalDisplayRate && _displayList.Count > 0)
        {
            // One medal leaves per interval, so a burst of awards stays on screen, each for over
            // 2000 ms in turn.
            PopMedal();
            _medalDisplayTimer = 0;
        }
    }

    /// <summary>
    /// Records the medal, queues it for display and adds its score without the difficulty scaling
    /// that AddScore applies; ids past the end of the list are ignored.
    /// </summary>
    private void AwardMedal(int id)
    {
        if (id < _medals._medalList.Count)
        {
            // If first medal, set display timer to 0
            if (_displayList.Count == 0)
            {
                _medalDisplayTimer = 0;
            }

            _awardedList.Add(_medals._medalList[id].medal);
            _displayList.Enqueue(_medals._medalList[id].medal);
            _score += _medals._medalList[id].medal.score;
        }
    }

    /// <summary>
    /// Drops the oldest displayed medal; the caller checks first that the queue is not empty.
    /// </summary>
    private void PopMedal()
    {
        _displayList.Dequeue();
    }
        /// <summary>
        /// Draws each queued medal as its name and +score at x 125, stacking upward from y 590 in
        /// 20-pixel steps so the oldest sits lowest; the third entry, i = 2, is drawn at y 550.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            // Draw 1 medal per queue element, starting at position 0
            
            for (int i = 0; i < _displayList.Count; i++)
            {
                GFX.Gfx.Instance.DrawString(_displayList.ElementAt(i).name.ToString() + " +" + _displayList.ElementAt(i).score.ToString(), new Vector2(125.0f, 600.0f - 10 - i * 20),3, Color.White);
            }
        }

    /// <summary>
    /// Called from Update on a spawn tick. It picks one spawner from RandomNumber(100), with a mix
    /// set by the wave's position in a cycle of 10, so later positions add orbit, swarm, turret and
    /// path types. Each spawner subtracts its own cost from the budget only on success.
    /// </summary>
    public void SpawnEnemies()
    {
        // Boss fight
        if (_wave % 10 == 0 && _bossSpawned==false)
        {
            // On waves 10, 20 and so on a boss spawns on the first tick without a live boss, and
            // the regular roll below still runs in the same call.
            SpawnBoss();
        }
    
        if (_wave % 10 == 1) // Just Waffle
        {
            // Rolls under 30 spawn a follow-and-shoot enemy costing 2; the rest spawn a follower
            // costing 1.
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 30)
            {
                SpawnFollowShoot();
            }
            else
            {
                SpawnFollow();  
            }
        }
        else if (_wave % 10 == 2) // Pink Tri, Waffle, Orbit
        {
            // Under 30 gives follow-shoot, 30 to 49 an orbit group of up to 8, and the rest a
            // follower; position 3 uses the same split.
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 30)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 50)
            {
                
                SpawnOrbit();
            }
            else
            {
                SpawnFollow();
            }
        }
        else if (_wave % 10 == 3) // All
        {
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 30)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 50)
            {
                SpawnOrbit();
            }
            else
            {
                SpawnFollow();
            }
        }
        else if (_wave % 10 == 4) // All
        {
            // Under 20 gives follow-shoot, 20 to 44 orbit, 45 to 59 swarm, and the rest a
            // follower; position 5 repeats this split.
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 20)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 45)
            {
                SpawnOrbit();
            }
            else if (whatType < 60)
            {
                SpawnSwarm();
            }
            else
            {
                SpawnFollow();
            }
        }
        else if (_wave % 10 == 5) //All
        {
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 20)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 45)
            {
                SpawnOrbit();
            }
            else if (whatType < 60)
            {
                SpawnSwarm();
            }
            else
            {
                SpawnFollow();
            }
        }
        else if (_wave % 10 == 6) // New Turret
        {
            // Turrets take rolls 55 to 69 ahead of followers; position 7 repeats this split.
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 20)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 40)
            {
                SpawnOrbit();
            }
            else if (whatType < 55)
            {
                SpawnSwarm();
            }
            else if (whatType < 70)
            {
                SpawnTurret();
            }
            else
            {
                SpawnFollow();
            }
        }
        else if (_wave % 10 == 7)
        {
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 20)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 40)
            {
                SpawnOrbit();
            }
            else if (whatType < 55)
            {
                SpawnSwarm();
            }
            else if (whatType < 70)
            {
                SpawnTurret();
            }
            else
            {
                SpawnFollow();
            }
        }
        else if (_wave % 10 == 8) // New Wave Enemies
        {
            // Path waves take rolls 60 to 74; positions 9 and 0 repeat this split.
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 15)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 30)
            {
                SpawnOrbit();
            }
            else if (whatType < 45)
            {
                SpawnSwarm();
            }
            else if (whatType < 60)
            {
                SpawnTurret();
            }
            else if (whatType < 75)
            {
                SpawnPathWave();
            }
            else
            {
                SpawnFollow();
            }
        }
        else if (_wave % 10 == 9)
        {
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 15)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 30)
            {
                SpawnOrbit();
            }
            else if (whatType < 45)
            {
                SpawnSwarm();
            }
            else if (whatType < 60)
            {
                SpawnTurret();
            }
            else if (whatType < 75)
            {
                SpawnPathWave();
            }
            else
            {
                SpawnFollow();
            }
        }
        else if (_wave % 10 == 0) // Boss
        {
            int whatType = World.Instance.RandomNumber(100);
            if (whatType < 15)
            {
                SpawnFollowShoot();
            }
            else if (whatType < 30)
            {
                SpawnOrbit();
            }
            else if (whatType < 45)
            {
                SpawnSwarm();
            }
            else if (whatType < 60)
            {
                SpawnTurret();
            }
            else if (whatType < 75)
            {
                SpawnPathWave();
            }
            else
            {
                SpawnFollow();
            }
        }
    }

    
        /// <summary>
        /// Callback for a placed pickup. It zeroes that kind's weight so it builds up again, marks
        /// the kind as on the field, sets the earliest game time it may be chosen again, and clears
        /// _nextPickup so Update can roll again. Game time is cast to int milliseconds.
        /// </summary>
        public void PowerUpSpawned(GlobalStructs.PowerUpType type, GameTime gameTime)
        {
            switch (type)
            {
                case GlobalStructs.PowerUpType.HEALTH:
                    healthProb = 0.0f; healthField = true;
                    // Health waits Settings.POWERUPLIFESPAN; each other kind uses its own
                    // FREQUENCY setting.
                    _healthCanSpawn = (int)gameTime.TotalGameTime.TotalMilliseconds +Settings.POWERUPLIFESPAN;
                    break;
                case GlobalStructs.PowerUpType.WEAPON:
                    bulletsProb = 0.0f; bulletsField = true;
                    _weaponCanSpawn = (int)gameTime.TotalGameTime.TotalMilliseconds + Settings.WEAPONFREQUENCY;
                    break;
                case GlobalStructs.PowerUpType.LIFE:
                    lifeProb = 0.0f; lifeField = true;
                    _lifeCanSpawn = (int)gameTime.TotalGameTime.TotalMilliseconds + Settings.LIFEFREQUENCY;
                    break;
                case GlobalStructs.PowerUpType.SPEED:
                    speedProb = 0.0f; speedField = true;
                    _speedCanSpawn = (int)gameTime.TotalGameTime.TotalMilliseconds + Settings.SPEEDFREQUENCY;
                    break;
                case GlobalStructs.PowerUpType.BOMB:
                    bombProb = 0.0f; bombField = true;
                    _bombCanSpawn = (int)gameTime.TotalGameTime.TotalMilliseconds + Settings.BOMBFREQUENCY;
                    break;
                default:
                    break;
            }
            // Cleared for every type, including values without a case.
            _nextPickup = GlobalStructs.PowerUpType.NONE;
        }

        /// <summary>
        /// The codes map 1 to health, 2 to weapon, 3 to life, 4 to bomb and 5 to speed; other
        /// values change nothing. Clearing the flag lets that kind be rolled again once its delay
        /// has passed.
        /// </summary>
        public void PowerUpObtained(int type)
        {
            switch (type)
            {
                case 1:
                    healthField = false;
                    break;
                case 2:
                    bulletsField = false;
                    break;
                case 3:
                    lifeField = false;
                    break;
                case 4:
                    bombField = false;
                    break;
                case 5:
                    speedField = false;
                    break;
                default: break;
            }
        }
        /// <summary>
        /// Clearing _nextWeapon lets the next Update roll a new weapon, which is then copied into
        /// _currentWeapon.
        /// </summary>
        public void WeaponObtained()
        {
            _nextWeapon = GlobalStructs.BulletType.NONE;
        }
        /// <summary>
        /// Uses the same codes as PowerUpObtained and has the same effect on the on-field flags.
        /// </summary>
        public void PowerUpExpired(int type) // If player didn't pick it up
        {
            switch (type)
            {
                case 1:
                    healthField = false;
                    break;
                case 2:
                    bulletsField = false;
                    break;
                case 3:
                    lifeField = false;
                    break;
                case 4:
                    bombField = false;
                    break;
                case 5:
                    speedField = false;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Adds to the lifetime count and both streak counts without a range check; Update floors
        /// only _enemiesKilled at 0.
        /// </summary>
        public void AddKill(int numKilled)
        {
            _enemiesKilled+=numKilled;
            _killsSinceLastDeath+=numKilled;
            _killsSinceLastDamage+=numKilled;
        }

        /// <summary>
        /// Zeroes the no-fire timer and re-arms every NO_FIRING medal, so it can be earned again
        /// after another idle stretch.
        /// </summary>
        public void AddShot(int shots)
        {
            _shotsFired+= shots;
            _timeSinceLastFire = 0;
            for (int i = 0; i < _medals._medalList.Count; i++)
            {
                if (_medals._medalList[i].medal.medalType == Medals.MedalType.NO_FIRING)
                {
                    _medals._medalList[i].awarded = false;
                }
            }
        }

        /// <summary>
        /// Scales points by the current difficulty and truncates: 100 points at difficulty 20.33
        /// add 2033.
        /// </summary>
        public void AddScore(int score)
        {
            _score += (int)(score *_difficulty);
        }
       
        /// <summary>
        /// Restarts the current wave instead of advancing it. Kill and wave streaks and their medal
        /// flags reset, the boss flag clears, World.Instance.WaveStart is called, and the budget
        /// refills from _enemiesPerWave.
        /// </summary>
        public void AddDeath(GameTime gameTime)
        {
            _timesDied++;
            _killsSinceLastDeath = 0;
            _wavesSinceLastDeath = 0;
            _bossSpawned = false;
            World.Instance.WaveStart(gameTime);
            _enemiesToSpawn = _enemiesPerWave;

            for (int i = 0; i < _medals._medalList.Count; i++)
            {
                if (_medals._medalList[i].medal.medalType == Medals.MedalType.KILL_STREAK || _medals._medalList[i].medal.medalType == Medals.MedalType.WAVE_STREAK)
                {
                    _medals._medalList[i].awarded = false;
                }
            }
        }

        public int GetShotsFired()
        {
            return _shotsFired;
        }

        public int GetKills()
        {
            return _enemiesKilled;
        }

        public int GetDeaths()
        {
            return _timesDied;
        }

        public int GetScore()
        {
            return _score;
        }
        public double GetDifficulty()
        {
            return _difficulty;
        }
       

    /// <summary>
    /// Prepares a new game by restoring the statistics, kill tallies, power-up weights and flags,
    /// wave, score and medal state; the medal definitions are kept and only their awarded flags are
    /// cleared.
    /// </summary>
    public void Reset()
    {
        _difficulty = 1.0;
        _highestDifficulty = 0;
        _difficultyName = "Easy";
        _playerResistance= 10 ;
        _enemyResistance = 100;
        _playerDamage = 60;
        _enemyDamage = 10;
        _numberOfEnemies = 5;
        _enemyLineOfSight = 150;
        _nextPickup =GlobalStructs.PowerUpType.NONE;
        _nextLevel = 0;

        healthProb = 0.0f;
        bulletsProb = 0.0f;
        lifeProb = 0.0f;
        speedProb = 0.0f;

        healthField = false;
        bulletsField = false;
        lifeField = false;
        speedField = false;

        _enemiesKilled = 0;
        _shotsFired = 0;
        _timesDied = 0;
        _score = 0;

        _powerUpRate = 5f;
        _wave = 1;

        // New collections replace the old ones, so any reference held elsewhere to the previous
        // list still sees the old medals.
        _awardedList = new List<Medals.Medal>();
        _boss1kills = 0;
        _boss2kills = 0;
        _boss3kills = 0;
        _boss4kills = 0;
        _boss5kills = 0;
        _bossKills = 0;
        _greenflykills = 0;
        _pinktrianglekills = 0;
        _waveenemykills = 0;
        _wafflekills = 0;
        _turretkills = 0;
        _bombKills = 0;
        _orbitKills = 0;
        _bombsFired = 0;
        _vpathWaveSpawned = false;
        _hpathWaveSpawned = false;
        _displayList = new Queue<Medals.Medal>();
        bombProb = 0.0f;
        bombField = false;
        _bossSpawned = false;
        _enemiesPerWave = 50;
        _enemiesToSpawn = 50;

        _timeSinceLastFire = 0;
        _timeSinceLastHurt = 0;
        _timeSinceLastMove = 0;
        _timeSinceLastSpawn = 0;
        _killsSinceLastDeath = 0;
        _wavesSinceLastDeath = 0;
        _killsSinceLastDamage = 0;
        for (int i = 0; i < _medals._medalList.Count; i++)
        {
            _medals._medalList[i].awarded = false;
        }


    }

    public int GetWave()
    {
        return _wave;
    }
    // Method:          AdvanceWave
    // Description:     Increase wave count, Spawn new iteration of waves
    public void AdvanceWave(GameTime gameTime)
    {
        // The wave number and the survival streak both rise, and the new budget comes from
        // _enemiesPerWave as last computed.
        _wave++;
        _wavesSinceLastDeath++;
        World.Instance.WaveStart(gameTime);
        _enemiesToSpawn = _enemiesPerWave;
        _bossSpawned = false;
    }

    public int GetWaveEnemies()
    {
        return _enemiesPerWave;
    }

    public int GetEnemiesKilled()
    {
        return _enemiesKilled;
    }

    /// <summary>
    /// Places one turret 200 units from the player at a random angle; RandomNumber(6283) / 1000
    /// spans about 0 to 6.283 radians, a full turn. Nothing spawns unless the player is strictly
    /// inside 200..1700 on both axes, and a success costs 5.
    /// </summary>
    private void SpawnTurret()
    {
        if (World.Instance.GetPlayerPosition().X > 200 && World.Instance.GetPlayerPosition().Y > 200 && World.Instance.GetPlayerPosition().X < 1700 && World.Instance.GetPlayerPosition().Y < 1700)
        {
            if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.SHOOT_AT, 20, 200, World.Instance.GetPlayerPosition()+AngleToVector(World.Instance.RandomNumber(6283)/1000f)*200,0))
            {
                _enemiesToSpawn -= 5;
            }
        }
    }

    /// <summary>
    /// Spawns a line of path enemies 100 units apart, either along y = 180 across the player's x
    /// (last argument 0) or along x = 180 across the player's y (last argument 1). Positions must
    /// lie strictly between 100 and 1800, the player must be inside 200..1700 on both axes, and
    /// each success costs 2.
    /// </summary>
    private void SpawnPathWave()
    {
        // Vertical or horizontal?
        if (World.Instance.GetPlayerPosition().X > 200 && World.Instance.GetPlayerPosition().Y > 200 && World.Instance.GetPlayerPosition().X < 1700 && World.Instance.GetPlayerPosition().Y < 1700)
        {
            int whatWay = World.Instance.RandomNumber(2);
            // If the vertical line is chosen but one is already out, control falls to the
            // horizontal branch.
            if (whatWay == 0 && _vpathWaveSpawned == false)
            {
                if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.PATH, 20, 200, new Vector2(World.Instance.GetPlayerPosition().X, 180), 0))
                {
                    _enemiesToSpawn -= 2;
                    _vpathWaveSpawned = true;
                }
                // Example: player x 300 gives right-side positions 400 to 1200 (all nine kept) and
                // only 200 on the left, since 100 fails the > 100 test; with the centre that is up
                // to 11 enemies costing 22.
                for (int i = 1; i < 10; i++)
                {
                    
                    float pos1 = World.Instance.GetPlayerPosition().X + (i * 100);
                    float pos2 = World.Instance.GetPlayerPosition().X - (i * 100);
                    if (pos1 > 100 && pos1 < 1800)
                    {
                        if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.PATH, 20, 200, new Vector2(pos1, 180), 0))
                        {
                            _enemiesToSpawn -= 2;
                            _vpathWaveSpawned = true;
                        }
                    }
                    if (pos2 > 100 && pos2 < 1800)
                    {
                        if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.PATH, 20, 200, new Vector2(pos2, 180), 0))
                        {
                            _enemiesToSpawn -= 2;
                            _vpathWaveSpawned = true;
                        }
                    }
                }
            }
            else if (_hpathWaveSpawned == false)
            {
                if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.PATH, 20, 200, new Vector2(180, World.Instance.GetPlayerPosition().Y), 1))
                {
                    _enemiesToSpawn -= 2;
                    _hpathWaveSpawned = true;
                }
                for (int i = 1; i < 10; i++)
                {
                    float pos1 = World.Instance.GetPlayerPosition().Y + (i * 100);
                    float pos2 = World.Instance.GetPlayerPosition().Y - (i * 100);
                    if (pos1 > 100 && pos1 < 1800)
                    {
                        if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.PATH, 20, 200, new Vector2(180, pos1), 1))
                        {
                            _enemiesToSpawn -= 2;
                            _hpathWaveSpawned = true;
                        }
                    }
                    if (pos2 > 100 && pos2 < 1800)
                    {
                        if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.PATH, 20, 200, new Vector2(180, pos2), 1))
                        {
                            _enemiesToSpawn -= 2;
                            _hpathWaveSpawned = true;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Tries eight swarm spawns with a random first argument and a zero position vector; each
    /// success costs 1.
    /// </summary>
    private void SpawnSwarm()
    {
        for (int i = 0; i <8 ;i++ )
        {
            if (World.Instance.SpawnEnemy(World.Instance.RandomNumber(8), GlobalStructs.AIType.SWARM, 20, 200, new Vector2(0.0f, 0.0f),0))
            {
                _enemiesToSpawn -=1;
            }
        }
    }
    /// <summary>
    /// Tries eight orbit spawns, passing the loop index 0..7 as the first argument; each success
    /// costs 1.
    /// </summary>
    private void SpawnOrbit()
    {
        for (int i = 0; i < 8; i++)
        {
            if (World.Instance.SpawnEnemy(i, GlobalStructs.AIType.ORBIT, 20, 200, new Vector2(0.0f, 0.0f),0))
            {
                _enemiesToSpawn -= 1;
            }
        }
    }
    /// <summary>
    /// A single follower costing 1; SpawnFollowShoot below works the same way at a cost of 2.
    /// </summary>
    private void SpawnFollow()
    {
        if (World.Instance.SpawnEnemy(World.Instance.RandomNumber(8), GlobalStructs.AIType.FOLLOW, 20, 200, new Vector2(0.0f, 0.0f),0))
        {
            _enemiesToSpawn -= 1;
        }
    }
    private void SpawnFollowShoot()
    {
        if (World.Instance.SpawnEnemy(World.Instance.RandomNumber(8), GlobalStructs.AIType.FOLLOW_SHOOT, 20, 200, new Vector2(0.0f, 0.0f),0))
        {
            _enemiesToSpawn -= 2;
        }
    }
    public string GetDifficultyName()
    {
        return _difficultyName;
    }
        // Method:              PlayerMoved
        // Description:         Reset the time since the player last moved
        public void PlayerMoved()
        {
            _timeSinceLastMove = 0;
            // Re-arms every NOT_MOVING medal so that standing still again can earn it.
            for (int i = 0; i < _medals._medalList.Count; i++)
            {
                if (_medals._medalList[i].medal.medalType == Medals.MedalType.NOT_MOVING)
                {
                    _medals._medalList[i].awarded = false;
                }
            }


        }

        // Method:              PlayerHurt
        // Description:         Reduce the time since the player was last hurt
        public void PlayerHurt()
        {
            // Subtracting 10 s instead of zeroing means one hit after a long safe stretch slows
            // enemies only a step: from 40 s to 30 s, speed drops from about 1.98 to about 1.79.
            _timeSinceLastHurt -= 10000;
            _killsSinceLastDamage = 0;
            // Kept at 0 or above, so after repeated hits the speed formula sits at its 0.9 floor.
            if (_timeSinceLastHurt < 0)
            {
                _timeSinceLastHurt = 0;
            }
        }

        public float GetEnemySpeed()
        {
            return _enemySpeed;
        }

        /// <summary>
        /// Unit vector for an angle in radians, measured from the +X axis.
        /// </summary>
        private Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        private float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }
        public int GetMaxNumberOfEnemies()
        {
            return _maxEnemiesOnScreen;
        }
        /// <summary>
        /// Counts toward BOMB_KILLS; ActivateBomb restarts the count, so the medal measures kills
        /// since the latest bomb.
        /// </summary>
        public void AddBombKill()
        {
            _bombKills++;
        }

        /// <summary>
        /// Starts a fresh bomb-kill count, tallies the bomb and re-arms BOMB_KILLS medals.
        /// </summary>
        public void ActivateBomb()
        {
            _bombKills = 0;
            _bombsFired++;
            for (int i = 0; i < _medals._medalList.Count; i++)
            {
                if (_medals._medalList[i].medal.medalType == Medals.MedalType.BOMB_KILLS)
                {
                    _medals._medalList[i].awarded = false;
                }
            }
        }

        public GlobalStructs.BulletType GetNextWeaponType()
        {
            return _nextWeapon;
        }

        /// <summary>
        /// Truncates toward zero, so 24.6 is reported as 24.
        /// </summary>
        public int GetEnemyDamage()
        {
            return (int)_enemyDamage;
        }

        /// <summary>
        /// Picks one of five variants with RandomNumber(5) and passes it as the last argument 1..5;
        /// health is 100 times the wave, so wave 20 gives 2000. Only a successful spawn stores the
        /// starting health, takes 20 from the budget and sets _bossSpawned, so a failed spawn is
        /// tried again on the next spawn tick.
        /// </summary>
        private void SpawnBoss()
        {
            int whatBoss = World.Instance.RandomNumber(5);
            switch(whatBoss)
            {
                case 0:
                    if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.BOSS, 100 * _wave, 200, new Vector2(0.0f, 0.0f), 1))
                    {
                        _startingBossHealth = 100 * _wave;
                        _enemiesToSpawn -= 20; // Decrease enemies spawned.
                        _bossSpawned = true;
                    }
                    break;
                case 1:
                    if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.BOSS, 100 * _wave, 200, new Vector2(0.0f, 0.0f), 2))
                    {
                        _startingBossHealth = 100 * _wave;
                        _enemiesToSpawn -= 20; // Decrease enemies spawned.
                        _bossSpawned = true;
                    }
                    break;
                case 2:
                    if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.BOSS, 100 * _wave, 200, new Vector2(0.0f, 0.0f), 3))
                    {
                        _startingBossHealth = 100 * _wave;
                        _enemiesToSpawn -= 20; // Decrease enemies spawned.
                        _bossSpawned = true;
                    }
                    break;
                case 3:
                    if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.BOSS, 100 * _wave, 200, new Vector2(0.0f, 0.0f), 4))
                    {
                        _startingBossHealth = 100 * _wave;
                        _enemiesToSpawn -= 20; // Decrease enemies spawned.
                        _bossSpawned = true;
                    }
                    break;
                case 4:
                    if (World.Instance.SpawnEnemy(8, GlobalStructs.AIType.BOSS, 100 * _wave, 200, new Vector2(0.0f, 0.0f), 5))
                    {
                        _startingBossHealth = 100 * _wave;
                        _enemiesToSpawn -= 20; // Decrease enemies spawned.
                        _bossSpawned = true;
                    }
                    break;
                default:
                    break;
            }
        }

        public void SetBossId(int bossId)
        {
            _bossId = bossId;
        }

        public int GetBossId()
        {
            return _bossId;
        }

        public Boolean GetBossStatus()
        {
            return _bossSpawned;
        }

        /// <summary>
        /// Clears the boss flag, so on a boss wave with budget left another boss can spawn on a
        /// later tick.
        /// </summary>
        public void BossDies()
        {
            _bossSpawned = false;
            _bossKills++;
        }

        public int GetStartingBossHealth()
        {
            return _startingBossHealth;
        }

        /// <summary>
        /// Tallies a kill by AI type; bosses are split by bossType 1..5, and other boss values or
        /// types without a case add nothing.
        /// </summary>
        public void AddEnemyKill(GlobalStructs.AIType type, int bossType = 0)
        {
            switch (type)
            {
                case GlobalStructs.AIType.FOLLOW:
                    _wafflekills++;
                    break;
                case GlobalStructs.AIType.FOLLOW_SHOOT:
                    _pinktrianglekills++;
                    break;
                case GlobalStructs.AIType.PATH:
                    _waveenemykills++;
                    break;
                case GlobalStructs.AIType.SHOOT_AT:
                    _turretkills++;
                    break;
                case GlobalStructs.AIType.SWARM:
                    _greenflykills++;
                    break;
                case GlobalStructs.AIType.ORBIT:
                    _orbitKills++;
                    break;
                case GlobalStructs.AIType.BOSS:
                    switch (bossType)
                    {
                        case 1:
                            _boss1kills++;
                            break;
                        case 2:
                            _boss2kills++;
                            break;
                        case 3:
                            _boss3kills++;
                            break;
                        case 4:
                            _boss4kills++;
                            break;
                        case 5:
                            _boss5kills++;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the tally kept by AddEnemyKill for the same type and bossType, and 0 for
        /// anything it does not track.
        /// </summary>
        public int GetKills(GlobalStructs.AIType type, int bossType = 0)
        {
            switch (type)
            {
                case GlobalStructs.AIType.FOLLOW:
                    return _wafflekills;
                case GlobalStructs.AIType.FOLLOW_SHOOT:
                    return _pinktrianglekills;
                case GlobalStructs.AIType.PATH:
                    return _waveenemykills;
                case GlobalStructs.AIType.SHOOT_AT:
                    return _turretkills;
                case GlobalStructs.AIType.SWARM:
                    return _greenflykills;
                case GlobalStructs.AIType.ORBIT:
                    return _orbitKills;
                case GlobalStructs.AIType.BOSS:
                    switch (bossType)
                    {
                        case 1:
                            return _boss1kills;
                        case 2:
                            return _boss2kills;
                        case 3:
                            return _boss3kills;
                        case 4:
                            return _boss4kills;
                        case 5:
                            return _boss5kills;
                    }
                    break;
               
            }
            return 0;
        }
        }

 
}
