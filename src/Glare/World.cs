/*
 * Runs the whole game from one object: it owns a single array of pooled entities, a particle pool,
 * the Director and the Audio, and switches between the title, menu/results and arena by the value
 * of _worldState. Each frame, Update swaps the two button buffers, polls the pads and, only in
 * GAME, updates the Director, entities and particles and then resolves collisions; Draw renders
 * whichever state is current. HandleController records each held button, and a press counts only
 * when that button was not held the frame before, so it must be fed between successive Update
 * calls. The entity array is split by index into bullets, collision tiles, the player, enemies and
 * power-ups, and every range check here depends on that order. Public methods such as FireBullet,
 * SpawnEnemy and the event methods let other code act on these pools and pass statistics on to the
 * Director.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using GFX;

namespace Glare
{
    /// <summary>
    /// Holds the game: the entities, the particles, the Director and the Audio.
    /// Runs the title screen, the menu, the results and the arena, one WorldState at a time.
    /// </summary>
    class World
    {
        /// <summary>
        /// Static initialisation runs the constructor once, which sets Instance; any later attempt
        /// to construct a World throws.
        /// </summary>
        private static readonly World instance = new World();
        /// <summary>
        /// Set by the constructor, so it is non-null as soon as the class has been initialised.
        /// </summary>
        public static World Instance { get; private set; }

        /// <summary>
        /// Side length of the square arena in pixels; the wall tiles are laid along it and it
        /// bounds the camera clamp in ChangeWorldView.
        /// </summary>
        private static readonly int ARENASIZE = Settings.MAPREGIONS * Settings.MAPREGIONSIZE;
        /// <summary>
        /// Tile index handed to DrawTile for every floor region.
        /// </summary>
        private const int FLOORTILE = 2;

        private GlobalStructs.WorldState _worldState = GlobalStructs.WorldState.PUSH_START;
        private Director _director = new Director();
        private Audio _audio = new Audio();
        private WorldEntity[] _worldEntities;
        /// <summary>
        /// Parallel to _worldEntities and indexed by world id; SpawnEnemy writes only enemy slots,
        /// and CreateEntities replaces the whole array, which clears every entry.
        /// </summary>
        private GlobalStructs.AIType[] _enemyTypes;
        private Particle[] _particles;
        private Random _random = new Random();
        /// <summary>
        /// Copy of the latest frame time, used by the methods that take no GameTime of their own
        /// (WaveNotification, PlayerHurt, SpawnParticle).
        /// </summary>
        private GameTime _gameTime = new GameTime();
        /// <summary>
        /// Top-left corner of the 1280x720 view in arena coordinates; drawing subtracts it to get
        /// screen positions.
        /// </summary>
        private Vector2 _worldView;

        /// <summary>
        /// The enemies follow the player directly and the power-ups follow the enemies; for
        /// example, with the player at 100 and 20 enemies, the enemies take ids 101-120 and the
        /// power-ups start at 121.
        /// </summary>
        private int _firstEnemy = Settings.PLAYERENTITYID + 1;
        private int _firstPowerUp = Settings.PLAYERENTITYID + 1 + Settings.NUMBEROFENEMIES;

        /// <summary>
        /// Pad number that pressed START on the title; only this pad drives the menu and the
        /// player.
        /// </summary>
        private int _player1Controller = 1;
        /// <summary>
        /// Indexed by pad number and by the button enum cast to int, so pad numbers go up to 4 and
        /// button values must stay below 18.
        /// </summary>
        private bool[,] _buttonsHeld = new bool[5, 18];
        private bool[,] _buttonsHeldLastFrame = new bool[5, 18];
        private int _menuSelection = 0;
        /// <summary>
        /// While true, the MENU state shows the game-over results instead of the menu, until A or B
        /// is pressed.
        /// </summary>
        private bool _showResults = false;
        private bool _exit = false;
        /// <summary>
        /// Both volumes stay in 0-10; the menu steps them up and wraps from 10 back to 0.
        /// </summary>
        private int _musicVolume = 10;
        private int _sfxVolume = 10;

        /// <summary>
        /// Starting at minus the delay makes WaveNotification false at time 0, since 0 -
        /// (-WAVEDELAY) equals WAVEDELAY and is not below it.
        /// </summary>
        private double _waveStartTime = -Settings.WAVEDELAY;
        /// <summary>
        /// Total game time in milliseconds at which vibration stops; -1 means no vibration is
        /// running.
        /// </summary>
        private double _stopVibrationTime = -1;
        /// <summary>
        /// HUD state for the weapon and speed labels, set from outside through SetWeaponDisplay and
        /// SetSpeedDisplay.
        /// </summary>
        private GlobalStructs.PowerUpStatus _weaponDisplay = GlobalStructs.PowerUpStatus.FALSE;
        private GlobalStructs.PowerUpStatus _speedDisplay = GlobalStructs.PowerUpStatus.FALSE;

        /// <summary>
        /// The order must match the case numbers in MenuInput and the values array in DrawMenu.
        /// </summary>
        private string[] _menuItems = { "Start Game", "Music Volume", "Sfx Volume", "Draw Title Safe",
                                        "Draw Debug Info", "Draw Bounding Boxes", "Exit" };

        // The 8 spawn points on the arena's edge, in the order of the enemy's SetAngleOffset
        private Vector2[] _spawnPoints = { new Vector2(1860, 64), new Vector2(1860, 961), new Vector2(1860, 1860),
                                           new Vector2(961, 64), new Vector2(961, 1860), new Vector2(64, 64),
                                           new Vector2(64, 961), new Vector2(64, 1860) };

        public World()
        {
            // Instance is already set by the static initialiser, so every explicit new World()
            // ends up here.
            if (Instance != null)
            {
                throw new Exception("Cannot make second instance of class");
            }

            Instance = this;

            CreateEntities();
        }

        /// <summary>
        /// Makes a new entity of each kind in every slot, as Settings lays them out.
        /// </summary>
        private void CreateEntities()
        {
            // One slot per entity up to the end of the power-up range.
            _worldEntities = new WorldEntity[_firstPowerUp + Settings.NUMBEROFPOWERUPS];
            _enemyTypes = new GlobalStructs.AIType[_worldEntities.Length];
            _particles = new Particle[Settings.NUMBEROFPARTICLES];

            for (int i = 0; i < _worldEntities.Length; i++)
            {
                // The slot's index range alone decides its type: bullets first, collision tiles up
                // to the player id, the player, enemies up to _firstPowerUp, then power-ups.
                if (i < Settings.NUMBEROFBULLETS)
                {
                    _worldEntities[i] = new WorldEntityBullet(i, 0, 0, 0, 0, 0, 0, 0);
                }
                else if (i < Settings.PLAYERENTITYID)
                {
                    _worldEntities[i] = new WorldEntityCollisionTile(i, 0, 0, 0, 0, 0, 0, 0);
                }
                else if (i == Settings.PLAYERENTITYID)
                {
                    _worldEntities[i] = new WorldPlayerEntity(i, 0, 0, 0, 0, 0, 0, 0);
                }
                else if (i < _firstPowerUp)
                {
                    _worldEntities[i] = new WorldEntityEnemy(i, 0, 0, 0, 0, 0, 0, 0);
                }
                else
                {
                    _worldEntities[i] = new WorldEntityPowerUp(i, 0, 0, 0, 0, 0, 0, 0);
                }
            }

            // The particle pool is filled once with reusable objects; SpawnParticle hands out the
            // ones that are not alive.
            for (int i = 0; i < _particles.Length; i++)
            {
                _particles[i] = new Particle();
            }
        }

        /// <summary>
        /// Passes the XACT engine and banks to Audio.
        /// </summary>
        public void InitialiseAudio(AudioEngine audioEngine, WaveBank waveBank, SoundBank soundBank)
        {
            _audio.Initialise(audioEngine, waveBank, soundBank);
        }

        /// <summary>
        /// Becomes true only when Exit is chosen in the menu.
        /// </summary>
        public bool GetExit()
        {
            return _exit;
        }

        public int GetPlayer1Controller()
        {
            return _player1Controller;
        }

        /// <summary>
        /// Returns 0 to max - 1 from the one shared generator.
        /// </summary>
        public int RandomNumber(int max)
        {
            return _random.Next(max);
        }

        #region Update

        /// <summary>
        /// Polls the pads, then updates the current state and the music.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Stored so methods without a GameTime parameter can read the current time.
            _gameTime = gameTime;

            // Swapping the buffers avoids copying: last frame's held buttons become the previous
            // state, and the old array is cleared so only buttons reported again this frame count
            // as held.
            bool[,] lastFrame = _buttonsHeldLastFrame;
            _buttonsHeldLastFrame = _buttonsHeld;
            _buttonsHeld = lastFrame;
            Array.Clear(_buttonsHeld, 0, _buttonsHeld.Length);

            // Polling here, after the swap and clear, is what lets presses be compared frame to
            // frame.
            Controller.Instance.GetControllerState(gameTime);

            // Stops the vibration that PlayerHurt started once its deadline has passed; resetting
            // to -1 lets the next hurt start it again.
            if (_stopVibrationTime >= 0 && gameTime.TotalGameTime.TotalMilliseconds >= _stopVibrationTime)
            {
                Controller.Instance.StopVibration(_player1Controller);
                _stopVibrationTime = -1;
            }

            // Only the arena is simulated each frame; the title and menu change only through
            // HandleController.
            if (_worldState == GlobalStructs.WorldState.GAME)
            {
                UpdateGame(gameTime);
            }

            // Audio is updated in every state and told the wave and whether the game is running.
            _audio.Update(_director.GetWave(), _worldState == GlobalStructs.WorldState.GAME, _musicVolume, _sfxVolume);
        }

        private void UpdateGame(GameTime gameTime)
        {
            // The Director runs first so that its pickup request for this frame is seen straight
            // away.
            _director.Update(gameTime);

            // NONE means no power-up is wanted.
            if (_director._nextPickup != GlobalStructs.PowerUpType.NONE)
            {
                // With every power-up slot in use, nothing is placed and PowerUpSpawned is not
                // called.
                int slot = FreeSlot(_firstPowerUp, _worldEntities.Length);
                if (slot >= 0)
                {
                    // Random point from 100 to 1799 on each axis.
                    Vector2 position = new Vector2(100 + RandomNumber(1700), 100 + RandomNumber(1700));
                    _worldEntities[slot].SpawnPowerUp(position, _director._nextPickup, gameTime);
                    _director.PowerUpSpawned(_director._nextPickup, gameTime);
                }
            }

            // Every live entity is updated, bullets and tiles included.
            for (int i = 0; i < _worldEntities.Length; i++)
            {
                if (_worldEntities[i].Alive)
                {
                    _worldEntities[i].Update(gameTime);
                }
            }

            // An entity update can end the game (PlayerDies switches to MENU), and then particles
            // and collisions are skipped for this frame.
            if (_worldState != GlobalStructs.WorldState.GAME)
            {
                return;
            }

            for (int i = 0; i < _particles.Length; i++)
            {
                if (_particles[i].IsAlive())
                {
                    // Particles receive the frame's elapsed milliseconds.
                    _particles[i].Update(gameTime.ElapsedGameTime.Milliseconds, gameTime);
                }
            }

            CheckCollisions();
        }

        /// <summary>
        /// Collides friendly bullets with enemies, enemy bullets and enemies with the player,
        /// every bullet with the walls and the player with the power-ups.
        /// </summary>
        private void CheckCollisions()
        {
            int player = Settings.PLAYERENTITYID;

            for (int i = 0; i < Settings.NUMBEROFBULLETS; i++)
            {
                // Friendly bullets are tested only against the enemy range, and every other bullet
                // only against the player slot.
                if (_worldEntities[i].GetSide == GlobalStructs.Side.FRIENDLY)
                {
                    CheckCollisions(i, _firstEnemy, _firstPowerUp);
                }
                else
                {
                    CheckCollisions(i, player, player + 1);
                }
                // Every bullet is also tested against the collision tiles, which sit between the
                // bullets and the player.
                CheckCollisions(i, Settings.NUMBEROFBULLETS, player);
            }

            // The player is tested against the enemies and the power-ups together, since both
            // ranges run to the end of the array.
            CheckCollisions(player, _firstEnemy, _worldEntities.Length);
        }

        /// <summary>
        /// Tests one entity against the half-open id range [first, last).
        /// </summary>
        private void CheckCollisions(int id, int first, int last)
        {
            WorldEntity entity = _worldEntities[id];

            // The loop ends as soon as the entity is no longer alive, so once a collision kills it
            // the rest of the range is skipped.
            for (int i = first; i < last && entity.Alive; i++)
            {
                WorldEntity other = _worldEntities[i];

                // Checks go from cheap to costly: neighbouring map squares, then overall bounding
                // boxes, then every pair of sub-rectangles.
                if (other.Alive && NearMapSquares(entity.GetMapSquare(), other.GetMapSquare())
                    && entity.GetBoundingBox.Intersects(other.GetBoundingBox) && BoxesCollide(entity, other))
                {
                    // Both sides are told the other's side and id, so each reacts on its own.
                    entity.Collide(other.GetSide, other.GetWorldId);
                    other.Collide(entity.GetSide, entity.GetWorldId);

                    // Only the tested entity collects; in practice that is the player, since only
                    // the player is tested against the power-up range.
                    if (other.GetSide == GlobalStructs.Side.POWERUP)
                    {
                        entity.CollectPowerUp(other.GetPowerUpType);
                    }
                }
            }
        }

        /// <summary>
        /// Treats a square number as row = n / MAPREGIONS and column = n % MAPREGIONS; with 4
        /// regions, square 5 (1,1) is near 10 (2,2) but not near 7 (1,3).
        /// </summary>
        private bool NearMapSquares(int square, int otherSquare)
        {
            return Math.Abs(square / Settings.MAPREGIONS - otherSquare / Settings.MAPREGIONS) <= 1
                && Math.Abs(square % Settings.MAPREGIONS - otherSquare % Settings.MAPREGIONS) <= 1;
        }

        /// <summary>
        /// True if any sub-rectangle of one entity meets any of the other's; an entity with no
        /// boxes never collides.
        /// </summary>
        private bool BoxesCollide(WorldEntity entity, WorldEntity other)
        {
            for (int i = 0; i < entity.GetBoxes; i++)
            {
                for (int j = 0; j < other.GetBoxes; j++)
                {
                    if (entity.GetRect(i).Intersects(other.GetRect(j)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Controller

        /// <summary>
        /// Takes a held button from a pad (1-4): START joins on the title, player 1 drives the menu and the game.
        /// Title and menu act once a press, though this is called every frame while a button is held.
        /// </summary>
        public void HandleController(int controller, GlobalStructs.ControllerButtons button, float x, float y, GameTime gameTime)
        {
            // Records the button as held this frame for next frame's comparison.
            _buttonsHeld[controller, (int)button] = true;
            // A press is a button that was not held in the previous frame.
            bool pressed = !_buttonsHeldLastFrame[controller, (int)button];

            switch (_worldState)
            {
                case GlobalStructs.WorldState.PUSH_START:
                    // Any pad can press START, and that pad becomes player 1.
                    if (pressed && button == GlobalStructs.ControllerButtons.START)
                    {
                        _player1Controller = controller;
                        _menuSelection = 0;
                        _worldState = GlobalStructs.WorldState.MENU;
                    }
                    break;

                case GlobalStructs.WorldState.MENU:
                    // In the menu, input counts only on a new press from player 1.
                    if (pressed && controller == _player1Controller)
                    {
                        MenuInput(button, gameTime);
                    }
                    break;

                case GlobalStructs.WorldState.GAME:
                    // In-game input is not limited to presses, so held buttons and the stick
                    // values x and y reach the player every frame.
                    if (controller == _player1Controller)
                    {
                        _worldEntities[Settings.PLAYERENTITYID].ControllerInput(button, x, y);
                    }
                    break;
            }
        }

        private void MenuInput(GlobalStructs.ControllerButtons button, GameTime gameTime)
        {
            // The results screen takes all input: A or B returns to the menu, and any other button
            // is ignored.
            if (_showResults)
            {
                if (button == GlobalStructs.ControllerButtons.A || button == GlobalStructs.ControllerButtons.B)
                {
                    _showResults = false;
                }
                return;
            }

            switch (button)
            {
                case GlobalStructs.ControllerButtons.DPADUP:
                    // Adding Length - 1 instead of subtracting 1 keeps the modulo non-negative;
                    // from item 0 with 7 items, (0 + 6) % 7 moves to 6, the last item.
                    _menuSelection = (_menuSelection + _menuItems.Length - 1) % _menuItems.Length;
                    break;
                case GlobalStructs.ControllerButtons.DPADDOWN:
                    _menuSelection = (_menuSelection + 1) % _menuItems.Length;
                    break;
                case GlobalStructs.ControllerButtons.B:
                    // B goes back to the title, where any pad can claim player 1 again.
                    _worldState = GlobalStructs.WorldState.PUSH_START;
                    break;
                case GlobalStructs.ControllerButtons.A:
                    switch (_menuSelection)
                    {
                        case 0:
                            StartGame(gameTime);
                            break;
                        case 1:
                            // Steps 0 to 10 and wraps: from 10, 11 % 11 gives 0.
                            _musicVolume = (_musicVolume + 1) % 11;
                            break;
                        case 2:
                            _sfxVolume = (_sfxVolume + 1) % 11;
                            break;
                        case 3:
                            // These Settings flags are static, so they also change what Draw and
                            // DrawHud show.
                            Settings.DRAWTITLESAFE = !Settings.DRAWTITLESAFE;
                            break;
                        case 4:
                            Settings.DRAWDEBUGINFO = !Settings.DRAWDEBUGINFO;
                            break;
                        case 5:
                            Settings.DRAWBOUNDINGBOXES = !Settings.DRAWBOUNDINGBOXES;
                            break;
                        case 6:
                            _exit = true;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// A new game: a fresh Director, player and arena, wave 1 and the music.
        /// </summary>
        private void StartGame(GameTime gameTime)
        {
            // The Director is reset before anything else so the new game's statistics start from
            // zero.
            _director.Reset();
            // Fresh entity objects replace the old ones, so nothing from the previous game carries
            // over.
            CreateEntities();

            // The player starts at (960, 960) on the friendly side, with 1000 in the argument
            // where SpawnEnemy passes health.
            _worldEntities[Settings.PLAYERENTITYID].Spawn(new Vector2(960f, 960f), GlobalStructs.Side.FRIENDLY, 1000);

            // Each region gets four wall tiles in consecutive slots after the bullets: top edge,
            // bottom edge, left edge and right edge, with the far edges placed 32 from ARENASIZE;
            // 4 * MAPREGIONS tiles must fit below the player id.
            for (int i = 0; i < Settings.MAPREGIONS; i++)
            {
                int edge = i * Settings.MAPREGIONSIZE;
                _worldEntities[Settings.NUMBEROFBULLETS + i * 4].CreateCollisionTile(edge, 0, 1);
                _worldEntities[Settings.NUMBEROFBULLETS + i * 4 + 1].CreateCollisionTile(edge, ARENASIZE - 32, 1);
                _worldEntities[Settings.NUMBEROFBULLETS + i * 4 + 2].CreateCollisionTile(0, edge, 0);
                _worldEntities[Settings.NUMBEROFBULLETS + i * 4 + 3].CreateCollisionTile(ARENASIZE - 32, edge, 0);
            }

            // Centres the 1280x720 view on the player: 960 - 640 = 320 and 960 - 360 = 600.
            _worldView = new Vector2(960f - 640f, 960f - 360f);
            _weaponDisplay = GlobalStructs.PowerUpStatus.FALSE;
            _speedDisplay = GlobalStructs.PowerUpStatus.FALSE;
            // Starts the wave notice and advances the player's wave before the state switches to
            // GAME.
            WaveStart(gameTime);
            _audio.StartBGM();
            _worldState = GlobalStructs.WorldState.GAME;
        }

        #endregion

        #region Entities

        /// <summary>
        /// Returns the lowest dead slot in [first, last), or -1 when all are alive.
        /// </summary>
        private int FreeSlot(int first, int last)
        {
            for (int i = first; i < last; i++)
            {
                if (!_worldEntities[i].Alive)
                {
                    return i;
                }
            }
            return -1;
        }

        public Vector2 GetPlayerPosition()
        {
            return _worldEntities[Settings.PLAYERENTITYID].GetPosition;
        }

        public int GetPlayerHealth()
        {
            return _worldEntities[Settings.PLAYERENTITYID].GetHealth;
        }

        /// <summary>
        /// Counts enemies of every AI type; SpawnEnemy compares this count with the Director's
        /// limit.
        /// </summary>
        public int NumberOfEnemiesAlive()
        {
            int alive = 0;
            for (int i = _firstEnemy; i < _firstPowerUp; i++)
            {
                if (_worldEntities[i].Alive)
                {
                    alive++;
                }
            }
            return alive;
        }

        /// <summary>
        /// The number of live PATH (wave) enemies.
        /// </summary>
        public int WaveEnemiesAlive()
        {
            int alive = 0;
            for (int i = _firstEnemy; i < _firstPowerUp; i++)
            {
                if (_worldEntities[i].Alive && _enemyTypes[i] == GlobalStructs.AIType.PATH)
                {
                    alive++;
                }
            }
            return alive;
        }

        /// <summary>
        /// Spawns an enemy at one of the 8 points on the arena's edge, or at position for spawnPoint 8.
        /// </summary>
        /// <returns>False when no slot is free or the Director's maximum are alive.</returns>
        public bool SpawnEnemy(int spawnPoint, GlobalStructs.AIType aiType, int health, int size, Vector2 position, int direction)
        {
            // Spawning needs both a free enemy slot and a live count below the Director's maximum.
            int slot = FreeSlot(_firstEnemy, _firstPowerUp);
            if (slot < 0 || NumberOfEnemiesAlive() >= _director.GetMaxNumberOfEnemies())
            {
                return false;
            }

            // Points 0-7 take the table's position; 8 or above keeps the position passed in.
            if (spawnPoint < 8)
            {
                position = _spawnPoints[spawnPoint];
            }

            // The boss's slot is recorded so DrawHud can read its health for the bar.
            if (aiType == GlobalStructs.AIType.BOSS)
            {
                _director.SetBossId(slot);
            }
            else if (aiType == GlobalStructs.AIType.ORBIT)
            {
                // ORBIT enemies ignore the direction argument and use the spawn point number,
                // which the table order matches to SetAngleOffset.
                direction = spawnPoint;
            }

            // Recorded so WaveEnemiesAlive can tell PATH enemies apart.
            _enemyTypes[slot] = aiType;
            _worldEntities[slot].Spawn(position, GlobalStructs.Side.ENEMY, health, aiType, direction);
            return true;
        }

        /// <summary>
        /// Fires a bullet from a free slot. TRI_FIRE is three NORMAL bullets in a spread, RAPID_FIRE is NORMAL,
        /// and a BOMB is a ring of bomb bullets.
        /// </summary>
        public void FireBullet(Vector2 position, Vector2 vector, GlobalStructs.Side side, GlobalStructs.BulletType type)
        {
            switch (type)
            {
                case GlobalStructs.BulletType.TRI_FIRE:
                    // The two outer bullets are 0.2 radians either side of the aim and get
                    // unit-length vectors from AngleToVector, while the middle one keeps vector as
                    // given.
                    float angle = VectorToAngle(vector);
                    FireOneBullet(position, AngleToVector(angle - 0.2f), side, GlobalStructs.BulletType.NORMAL);
                    FireOneBullet(position, vector, side, GlobalStructs.BulletType.NORMAL);
                    FireOneBullet(position, AngleToVector(angle + 0.2f), side, GlobalStructs.BulletType.NORMAL);
                    break;
                case GlobalStructs.BulletType.RAPID_FIRE:
                    FireOneBullet(position, vector, side, GlobalStructs.BulletType.NORMAL);
                    break;
                case GlobalStructs.BulletType.BOMB:
                    // A bomb fires 64 bullets at steps of 2π/64 radians around the position;
                    // return skips the shot count and the firing sound.
                    for (int i = 0; i < 64; i++)
                    {
                        FireOneBullet(position, AngleToVector(i * MathHelper.TwoPi / 64), side, type);
                    }
                    return;
                default:
                    FireOneBullet(position, vector, side, type);
                    break;
            }

            // Friendly shots are counted (3 for TRI_FIRE) and play cue 1 even when the bullet pool
            // was full and nothing was fired.
            if (side == GlobalStructs.Side.FRIENDLY)
            {
                _director.AddShot(type == GlobalStructs.BulletType.TRI_FIRE ? 3 : 1);
                _audio.PlayCue(1);
            }
        }

        /// <summary>
        /// With no free bullet slot, the bullet is dropped.
        /// </summary>
        private void FireOneBullet(Vector2 position, Vector2 vector, GlobalStructs.Side side, GlobalStructs.BulletType type)
        {
            int slot = FreeSlot(0, Settings.NUMBEROFBULLETS);
            if (slot >= 0)
            {
                _worldEntities[slot].FireBullet(position, vector, side, type);
            }
        }

        /// <summary>
        /// The &amp;&amp; stops ids outside the bullet range before GetBulletType is read, so those
        /// ids always give false.
        /// </summary>
        public bool IsBomb(int worldId)
        {
            return worldId < Settings.NUMBEROFBULLETS && _worldEntities[worldId].GetBulletType == GlobalStructs.BulletType.BOMB;
        }

        /// <summary>
        /// The position of the nearest live entity (not a bullet) of that side, or a point far away when there is none.
        /// </summary>
        public Vector2 SearchForEntity(GlobalStructs.Side side, Vector2 from)
        {
            return SearchNearest(side, from, Settings.NUMBEROFBULLETS, _worldEntities.Length);
        }

        /// <summary>
        /// The position of the nearest live bullet of that side, or a point far away when there is none.
        /// </summary>
        public Vector2 SearchForBullet(GlobalStructs.Side side, Vector2 from)
        {
            return SearchNearest(side, from, 0, Settings.NUMBEROFBULLETS);
        }

        /// <summary>
        /// The strict &lt; keeps the lowest-index entity on ties; with no match, the sentinel
        /// (-10000, -10000) comes back.
        /// </summary>
        private Vector2 SearchNearest(GlobalStructs.Side side, Vector2 from, int first, int last)
        {
            Vector2 nearest = new Vector2(-10000f, -10000f);
            float nearestDistance = float.MaxValue;

            for (int i = first; i < last; i++)
            {
                if (_worldEntities[i].Alive && _worldEntities[i].GetSide == side)
                {
                    float distance = Vector2.Distance(from, _worldEntities[i].GetPosition);
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearest = _worldEntities[i].GetPosition;
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// Takes the first particle that is not alive, or drops the request when the pool is full;
        /// the spawn time comes from the last Update.
        /// </summary>
        public void SpawnParticle(GlobalStructs.ParticleColour colour, Vector2 position, Vector2 direction, int lifespan, float startSize, float sizeModifier)
        {
            for (int i = 0; i < _particles.Length; i++)
            {
                if (!_particles[i].IsAlive())
                {
                    _particles[i].Spawn(colour, position, direction, lifespan, startSize, sizeModifier, _gameTime);
                    break;
                }
            }
        }

        public Vector2 GetWorldView()
        {
            return _worldView;
        }

        /// <summary>
        /// Scrolls the view to keep the target inside its margins: direction 0 left, 1 right, 2 up, 3 down.
        /// The view stays inside the arena.
        /// </summary>
        public void ChangeWorldView(Vector2 target, int direction)
        {
            // The target is held 300 px from the left or top edge, or 300 px from the right or
            // bottom edge (1280 - 980 and 720 - 420); moving right with target.X = 1200 gives
            // view.X = 220.
            switch (direction)
            {
                case 0:
                    _worldView.X = target.X - 300;
                    break;
                case 1:
                    _worldView.X = target.X - 980;
                    break;
                case 2:
                    _worldView.Y = target.Y - 300;
                    break;
                case 3:
                    _worldView.Y = target.Y - 420;
                    break;
            }

            // Keeps the view inside the arena, so it never shows beyond its edges.
            _worldView.X = MathHelper.Clamp(_worldView.X, 0, ARENASIZE - 1280);
            _worldView.Y = MathHelper.Clamp(_worldView.Y, 0, ARENASIZE - 720);
        }

        /// <summary>
        /// Unit vector for an angle in radians.
        /// </summary>
        private Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// Angle in radians from -π to π.
        /// </summary>
        private float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        #endregion

        #region Waves and events

        /// <summary>
        /// Starts the "Wave N" notice, which holds spawning back for Settings.WAVEDELAY.
        /// </summary>
        public void WaveStart(GameTime gameTime)
        {
            // WaveNotification measures from this time, and the player is told the wave has
            // advanced.
            _waveStartTime = gameTime.TotalGameTime.TotalMilliseconds;
            _worldEntities[Settings.PLAYERENTITYID].AdvanceWave();
        }

        public bool WaveNotification()
        {
            // True for WAVEDELAY milliseconds after WaveStart, measured with the time of the last
            // Update.
            return _gameTime.TotalGameTime.TotalMilliseconds - _waveStartTime < Settings.WAVEDELAY;
        }

        public void EnemyDies(int worldId, Vector2 position, GameTime gameTime, int score)
        {
            // Each death adds one kill and the given score.
            _director.AddKill(1);
            _director.AddScore(score);

            // Twenty particles with a random colour from 0-8, a direction angle of 0 to 6.282
            // radians, a speed factor of 1 to 3.99 and a lifespan of 400 to 1199 ms.
            for (int i = 0; i < 20; i++)
            {
                SpawnParticle((GlobalStructs.ParticleColour)RandomNumber(9), position,
                    AngleToVector(RandomNumber(6283) / 1000f) * (1 + RandomNumber(300) / 100f), 400 + RandomNumber(800), 0.1f, 0.01f);
            }

            _audio.PlayCue(2);
        }

        /// <summary>
        /// Called before the player loses a life: with none left the game is over, else the wave restarts.
        /// </summary>
        public void PlayerDies(GameTime gameTime)
        {
            // With no lives left, the music and vibration stop and the results are shown in MENU;
            // otherwise only the death is counted.
            if (_worldEntities[Settings.PLAYERENTITYID].GetLives <= 0)
            {
                _audio.StopBGM();
                Controller.Instance.StopVibration(_player1Controller);
                _stopVibrationTime = -1;
                _showResults = true;
                _menuSelection = 0;
                _worldState = GlobalStructs.WorldState.MENU;
            }
            else
            {
                _director.AddDeath(gameTime);
            }
        }

        public void PlayerHurt()
        {
            _director.PlayerHurt();

            // Vibration starts only when none is running; every hurt pushes the stop time to 300
            // ms after now, so repeated hits keep it going.
            if (_stopVibrationTime < 0)
            {
                Controller.Instance.StartVibration(_player1Controller, 0.5f, 0.5f);
            }
            _stopVibrationTime = _gameTime.TotalGameTime.TotalMilliseconds + 300;
        }

        public void PlayerMoved()
        {
            _director.PlayerMoved();
        }

        public void ActivateBomb()
        {
            _director.ActivateBomb();
        }

        public void EnemyKilledByBomb()
        {
            _director.AddBombKill();
        }

        public void AddEnemyKill(GlobalStructs.AIType type, int bossType)
        {
            _director.AddEnemyKill(type, bossType);
        }

        public void BossDies()
        {
            _director.BossDies();
        }

        public void PowerUpObtained(int type)
        {
            _director.PowerUpObtained(type);
        }

        public void PowerUpExpired(int type)
        {
            _director.PowerUpExpired(type);
        }

        public void WeaponObtained()
        {
            _director.WeaponObtained();
        }

        public GlobalStructs.BulletType GetNextWeaponType()
        {
            return _director.GetNextWeaponType();
        }

        public GlobalStructs.BulletType GetCurrentWeaponType()
        {
            return _director.GetCurrentWeaponType();
        }

        public float GetEnemySpeed()
        {
            return _director.GetEnemySpeed();
        }

        public int GetEnemyDamage()
        {
            return _director.GetEnemyDamage();
        }

        public void SetWeaponDisplay(GlobalStructs.PowerUpStatus status)
        {
            _weaponDisplay = status;
        }

        public void SetSpeedDisplay(GlobalStructs.PowerUpStatus status)
        {
            _speedDisplay = status;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the current state. Called inside Game1's SpriteBatch Begin/End.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            // Only the current state is drawn.
            switch (_worldState)
            {
                case GlobalStructs.WorldState.PUSH_START:
                    DrawText("GLARE", 420, 200, GlobalStructs.Fonts.BLUE80);
                    DrawText(Settings.BuildName + " " + Settings.VersionNumber + "." + Settings.MilestoneNumber + "." + Settings.BuildNumber,
                        560, 340, GlobalStructs.Fonts.BLUE20);
                    DrawText("Press Start", 520, 480, GlobalStructs.Fonts.RED30);
                    break;

                case GlobalStructs.WorldState.MENU:
                    if (_showResults)
                    {
                        DrawResults();
                    }
                    else
                    {
                        DrawMenu();
                    }
                    break;

                case GlobalStructs.WorldState.GAME:
                    DrawGame(gameTime);
                    break;
            }

            if (Settings.DRAWTITLESAFE)
            {
                // The frame marks 80% of a 1280x720 screen, with margins of 128 = 10% of 1280 and
                // 72 = 10% of 720.
                DrawFrame(new Rectangle(128, 72, 1024, 576));
            }
        }

        /// <summary>
        /// Draws the outline of a rectangle on the screen.
        /// </summary>
        private void DrawFrame(Rectangle rectangle)
        {
            // Four 2-px strips drawn inside the rectangle's edges.
            Gfx.Instance.DrawRectangle(new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, 2));
            Gfx.Instance.DrawRectangle(new Rectangle(rectangle.X, rectangle.Bottom - 2, rectangle.Width, 2));
            Gfx.Instance.DrawRectangle(new Rectangle(rectangle.X, rectangle.Y, 2, rectangle.Height));
            Gfx.Instance.DrawRectangle(new Rectangle(rectangle.Right - 2, rectangle.Y, 2, rectangle.Height));
        }

        private void DrawText(string text, int x, int y, GlobalStructs.Fonts font)
        {
            // The colour depends on enum order: fonts before RED30 are light blue, and RED30 and
            // later are red.
            Gfx.Instance.DrawString(text, new Vector2(x, y), (int)font, font < GlobalStructs.Fonts.RED30 ? Color.LightSkyBlue : Color.Red);
        }

        private void DrawMenu()
        {
            // Parallel to _menuItems; Start Game and Exit have no value.
            string[] values = { "", _musicVolume.ToString(), _sfxVolume.ToString(), OnOff(Settings.DRAWTITLESAFE),
                                OnOff(Settings.DRAWDEBUGINFO), OnOff(Settings.DRAWBOUNDINGBOXES), "" };

            DrawText("GLARE", 160, 100, GlobalStructs.Fonts.BLUE50);
            for (int i = 0; i < _menuItems.Length; i++)
            {
                // The selected row is drawn in red, the rest in blue, on 55-px rows.
                GlobalStructs.Fonts font = i == _menuSelection ? GlobalStructs.Fonts.RED30 : GlobalStructs.Fonts.BLUE30;
                DrawText(_menuItems[i], 200, 220 + i * 55, font);
                DrawText(values[i], 760, 220 + i * 55, font);
            }
        }

        private string OnOff(bool setting)
        {
            return setting ? "On" : "Off";
        }

        private void DrawResults()
        {
            // The six non-boss AI types listed with their own kill counts.
            GlobalStructs.AIType[] types = { GlobalStructs.AIType.FOLLOW, GlobalStructs.AIType.FOLLOW_SHOOT, GlobalStructs.AIType.ORBIT,
                                             GlobalStructs.AIType.SWARM, GlobalStructs.AIType.SHOOT_AT, GlobalStructs.AIType.PATH };
            int y = 230;

            DrawText("Game Over", 160, 100, GlobalStructs.Fonts.BLUE50);
            DrawText("Score: " + _director.GetScore(), 160, 190, GlobalStructs.Fonts.BLUE20);
            DrawText("Wave: " + _director.GetWave(), 160, y, GlobalStructs.Fonts.BLUE20);
            DrawText("Kills: " + _director.GetKills(), 160, y + 40, GlobalStructs.Fonts.BLUE20);
            DrawText("Deaths: " + _director.GetDeaths(), 160, y + 80, GlobalStructs.Fonts.BLUE20);
            DrawText("Shots fired: " + _director.GetShotsFired(), 160, y + 120, GlobalStructs.Fonts.BLUE20);
            DrawText("Bombs fired: " + _director.GetBombsFired(), 160, y + 160, GlobalStructs.Fonts.BLUE20);
            DrawText("Highest difficulty: " + (int)_director._highestDifficulty, 160, y + 200, GlobalStructs.Fonts.BLUE20);

            for (int i = 0; i < types.Length; i++)
            {
                DrawText(types[i] + " kills: " + _director.GetKills(types[i]), 560, 190 + i * 30, GlobalStructs.Fonts.BLUE20);
            }
            // Boss kills are listed for boss types 1 to 5.
            for (int boss = 1; boss <= 5; boss++)
            {
                DrawText("BOSS " + boss + " kills: " + _director.GetKills(GlobalStructs.AIType.BOSS, boss), 560, 370 + boss * 30, GlobalStructs.Fonts.BLUE20);
            }

            DrawText("Medals", 900, 190, GlobalStructs.Fonts.BLUE20);
            // Every medal the Director awarded, one per 24-px row.
            for (int i = 0; i < _director._awardedList.Count; i++)
            {
                DrawText(_director._awardedList[i].name, 900, 230 + i * 24, GlobalStructs.Fonts.BLUE20);
            }

            DrawText("Press A", 160, 620, GlobalStructs.Fonts.RED20);
        }

        private void DrawGame(GameTime gameTime)
        {
            // One floor tile per region, shifted by the view.
            for (int row = 0; row < Settings.MAPREGIONS; row++)
            {
                for (int column = 0; column < Settings.MAPREGIONS; column++)
                {
                    Gfx.Instance.DrawTile(new Vector2(column, row) * Settings.MAPREGIONSIZE - _worldView, FLOORTILE, 0, 0);
                }
            }

            // Particles are drawn before the entities.
            for (int i = 0; i < _particles.Length; i++)
            {
                if (_particles[i].IsAlive())
                {
                    _particles[i].Draw(_worldView);
                }
            }

            // Drawn from the highest id down, so the bullets in the lowest slots come last.
            for (int i = _worldEntities.Length - 1; i >= 0; i--)
            {
                if (_worldEntities[i].Alive)
                {
                    _worldEntities[i].Draw();
                    if (Settings.DRAWBOUNDINGBOXES)
                    {
                        Rectangle box = _worldEntities[i].GetBoundingBox;
                        // The box is in arena coordinates and is shifted by the view to screen
                        // coordinates.
                        box.Offset(-(int)_worldView.X, -(int)_worldView.Y);
                        DrawFrame(box);
                    }
                }
            }

            DrawHud(gameTime);
            _director.Draw(gameTime);
        }

        private void DrawHud(GameTime gameTime)
        {
            WorldEntity player = _worldEntities[Settings.PLAYERENTITYID];
            // Toggles every 250 ms, giving RUNNING_OUT labels their flash.
            bool flashOn = (int)(gameTime.TotalGameTime.TotalMilliseconds / 250) % 2 == 0;

            DrawText("Score: " + _director.GetScore(), 150, 80, GlobalStructs.Fonts.BLUE20);
            DrawText("Wave: " + _director.GetWave(), 150, 110, GlobalStructs.Fonts.BLUE20);
            DrawText("Health: " + player.GetHealth, 900, 80, GlobalStructs.Fonts.BLUE20);
            DrawText("Lives: " + player.GetLives + "   Bombs: " + player.GetBombs, 900, 110, GlobalStructs.Fonts.BLUE20);
            DrawText(_director.GetDifficultyName(), 560, 80, GlobalStructs.Fonts.RED20);

            // HAS shows the label all the time, RUNNING_OUT only while flashOn is true.
            if (_weaponDisplay == GlobalStructs.PowerUpStatus.HAS || (_weaponDisplay == GlobalStructs.PowerUpStatus.RUNNING_OUT && flashOn))
            {
                DrawText("Weapon: " + player.GetBulletType, 900, 140, GlobalStructs.Fonts.RED20);
            }
            if (_speedDisplay == GlobalStructs.PowerUpStatus.HAS || (_speedDisplay == GlobalStructs.PowerUpStatus.RUNNING_OUT && flashOn))
            {
                DrawText("Speed", 900, 170, GlobalStructs.Fonts.RED20);
            }

            // The bar shows only while the Director reports a boss and the boss slot is alive.
            if (_director.GetBossStatus() && _worldEntities[_director.GetBossId()].Alive)
            {
                // The bar is 600 px at full health, so 250 of 1000 gives 150 px; Math.Max stops a
                // zero starting health from dividing by zero.
                int width = 600 * _worldEntities[_director.GetBossId()].GetHealth / Math.Max(1, _director.GetStartingBossHealth());
                DrawText("Boss", 340, 600, GlobalStructs.Fonts.RED20);
                Gfx.Instance.DrawRectangle(new Rectangle(420, 610, width, 16));
            }

            // The notice stays for WAVEDELAY ms after each WaveStart.
            if (WaveNotification())
            {
                DrawText("Wave " + _director.GetWave(), 500, 300, GlobalStructs.Fonts.BLUE50);
            }

            // Director values shown only when the debug flag is set from the menu.
            if (Settings.DRAWDEBUGINFO)
            {
                DrawText("Difficulty: " + _director.GetDifficulty().ToString("0.00"), 150, 150, GlobalStructs.Fonts.BLUE20);
                DrawText("Enemies per wave: " + _director.GetWaveEnemies(), 150, 175, GlobalStructs.Fonts.BLUE20);
                DrawText("Max on screen: " + _director.GetMaxNumberOfEnemies(), 150, 200, GlobalStructs.Fonts.BLUE20);
                DrawText("Enemy speed: " + _director.GetEnemySpeed().ToString("0.00"), 150, 225, GlobalStructs.Fonts.BLUE20);
                DrawText("Enemy damage: " + _director.GetEnemyDamage(), 150, 250, GlobalStructs.Fonts.BLUE20);
            }
        }

        #endregion
    }
}
