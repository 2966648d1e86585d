/*
 * Runs the player ship: controller input feeds a momentum vector and opens or closes the fire and
 * bomb gates, while hits and pickups only raise flags through Collide and CollectPowerUp. Update
 * consumes those flags once per frame in a fixed order: death check, damage, regeneration and
 * health cap, pickups, power-up timers, clamping, movement with particle trails, momentum decay,
 * camera scrolling, cooldowns and collision-box tracking. Nearly every effect outside the entity
 * goes through the World singleton, which also provides random numbers, enemy damage and the
 * camera view. Spawn must run before play so that side, health, lives and bombs hold real values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace Glare
{
    class WorldPlayerEntity : WorldEntity
    {
        #region Global variables for player
        private int _worldId = 0;
        private int _gfxId = 0;
        private Vector2 _position;
        private Vector2 _lastPosition;
        /// <summary>
        /// Momentum vector with each component kept in [-1, 1]; SetNextPosition adds stick input to
        /// it, and Update moves by it and decays it toward zero.
        /// </summary>
        private Vector2 _nextPosition = new Vector2();
        private Vector2 _velocity = new Vector2();
        private Vector2 _firingVector = new Vector2();
        private float directionTarget;
        private float turnSpeed = 5;
        private float _playerDirection = 0;
        private int _frame = 0;
        private Boolean _alive;
        private GlobalStructs.Side _side;
        private GlobalStructs.BulletType _bulletType;
        private int _controllerId = 0;
        private int _collisionId = -1;
        private int _bodyId = -1;
        /// <summary>
        /// Milliseconds counted up in Update; once past _fireRate the count restarts and _canFire
        /// opens again. _timeSinceLastBomb works the same way against _bombRate.
        /// </summary>
        private int _timeSinceLastFire = 0;
        private int _timeSinceLastBomb = 0;
        private int _fireRate = Settings.PLAYERFIRERATE;
        private int _bombRate = 7000;
        private bool _canFire = true;
        private bool _canBomb = true;
        /// <summary>
        /// Update caps health at 1000 and PlayerDies restores it to 1000, so 1000 works as the full
        /// value.
        /// </summary>
        private int _health = 1000;
        private int _lives = 3;
        private int _bombs = 10;
        private Boolean _hasWeapon = false;
        private Boolean _speed = false;
        /// <summary>
        /// The _canAdd flags are set by CollectPowerUp and cleared by the next Update, so two
        /// pickups of the same type before that Update count only once.
        /// </summary>
        private Boolean _canAddBomb = false;
        private Boolean _canAddLife = false;
        private Boolean _canAddHealth = false;
        private Boolean _canAddSpeed = false;
        private Boolean _canAddWeapon = false;
        /// <summary>
        /// Raised by Collide and cleared by Update, so damage is taken at most once per frame,
        /// however many enemies touched the player.
        /// </summary>
        private Boolean _collided = false;
        private Rectangle _collRect;
        /// <summary>
        /// Absolute game time in milliseconds. Starting at 0 counts as already expired, so every
        /// Update sets the weapon display to FALSE until a weapon is obtained; _hasSpeedUntill
        /// behaves the same.
        /// </summary>
        private int _hasWeaponUntill = 0;
        private int _hasSpeedUntill = 0;
        private int _mapSquare;

        /// <summary>
        /// All five boxes follow the position in Update, but only index 0 is given a shape by
        /// CreateBox in this class, and only index 0 is deleted in Kill.
        /// </summary>
        private CollisionBox[] _collisionBoxes = new CollisionBox[5];

        private CollisionBox _boundingBox = new CollisionBox();

        #endregion

        /// <summary>
        /// Puts the player at (960, 960) with graphics id 1 and normal bullets, and takes the
        /// controller id from World. Side, health, lives and bombs get their real values in Spawn.
        /// </summary>
        public WorldPlayerEntity(int worldId, int gfxId, int health, int side, int lives, int movementSpeed, int width, int height)
        {
            //Set the World id of this entity
            _worldId = worldId;
            _alive = true;
            _position = new Vector2(960f, 960f);

            _gfxId = 1;
            _controllerId = World.Instance.GetPlayer1Controller();
            _bulletType = GlobalStructs.BulletType.NORMAL;

            _collisionBoxes[0] = new CollisionBox();
            _collisionBoxes[1] = new CollisionBox();
            _collisionBoxes[2] = new CollisionBox();
            _collisionBoxes[3] = new CollisionBox();
            _collisionBoxes[4] = new CollisionBox();

            // A 70 by 70 box with offsets of -35 (half its size), used for both the first
            // collision box and the bounding box.
            _collisionBoxes[0].CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), -35, -35);
            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), -35, -35);
        }

        /// <summary>
        /// Updates the Player.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            _lastPosition = _position;

            // Splits the map into square regions and numbers them row by row. For example, with a
            // region size of 480 and 4 regions per row, position (1000, 500) gives row 1 and
            // column 2, so square 1*4+2 = 6.
            var mapSquareYPos = (int)(_position.Y / Settings.MAPREGIONSIZE);
            var mapSquareXPos = (int)(_position.X / Settings.MAPREGIONSIZE);

            _mapSquare = ((mapSquareYPos * Settings.MAPREGIONS) + mapSquareXPos);

            // Health is tested before this frame's damage is taken off, so a hit that takes health
            // to zero or below triggers PlayerDies on the following Update.
            if (_health <= 0)
            {
                PlayerDies(gameTime);
            }

            if (_collided)
            {
                _health -= World.Instance.GetEnemyDamage();
                _collided = false;
            }

            // Regeneration is added before the cap below, so any excess over 1000 is cut off in
            // the same frame.
            if(_canAddHealth)
            {
                _health += Settings.HEALTHREGENAMOUNT;
                _canAddHealth = false;
            }


            if(_health > 1000)
            {
                _health = 1000;
            }

            if (_canAddBomb)
            {
                _bombs += 1;
                _canAddBomb = false;
            }

            if (_canAddLife)
            {
                _lives += 1;
                _canAddLife = false;
            }

            // The switch has no default branch. Any other returned type keeps the current bullet
            // type and fire rate, yet still starts the timer and marks the weapon as held.
            if (_canAddWeapon)
            {
                switch (World.Instance.GetNextWeaponType())
                {
                    case GlobalStructs.BulletType.TRI_FIRE:
                        _bulletType = GlobalStructs.BulletType.TRI_FIRE;
                        _fireRate = Settings.PLAYERFIRERATE;
                        break;
                    case GlobalStructs.BulletType.RAPID_FIRE:
                        _bulletType = GlobalStructs.BulletType.RAPID_FIRE;
                        _fireRate = Settings.PLAYERRAPIDFIRERATE;
                        break;
                    case GlobalStructs.BulletType.HOMING:
                        _bulletType = GlobalStructs.BulletType.HOMING;
                        _fireRate = Settings.PLAYERRAPIDFIRERATE;
                        break;
                }

                _canAddWeapon = false;
                _hasWeapon = true;
                World.Instance.WeaponObtained();
                _hasWeaponUntill = (int)gameTime.TotalGameTime.TotalMilliseconds + Settings.POWERUPLENGTH;
            }

            // Warns 5000 ms before expiry. When the timer has already expired, the check below
            // overrides this with FALSE in the same frame.
            if (_hasWeaponUntill - 5000 <= gameTime.TotalGameTime.TotalMilliseconds)
            {
                World.Instance.SetWeaponDisplay(GlobalStructs.PowerUpStatus.RUNNING_OUT);
            }

            if (_hasWeaponUntill <= gameTime.TotalGameTime.TotalMilliseconds)
            {
                _bulletType = GlobalStructs.BulletType.NORMAL;
                _hasWeapon = false;
                World.Instance.SetWeaponDisplay(GlobalStructs.PowerUpStatus.FALSE);
                _fireRate = Settings.PLAYERFIRERATE;
            }

            // Speed works like the weapon: the flag starts a POWERUPLENGTH timer from the current
            // game time, with the same warning and expiry checks.
            if (_canAddSpeed)
            {
                _speed = true;
                _canAddSpeed = false;
                _hasSpeedUntill = (int)gameTime.TotalGameTime.TotalMilliseconds + Settings.POWERUPLENGTH;
            }

            if (_hasSpeedUntill - 5000 <= gameTime.TotalGameTime.TotalMilliseconds)
            {
                World.Instance.SetSpeedDisplay(GlobalStructs.PowerUpStatus.RUNNING_OUT);
            }

            if (_hasSpeedUntill <= gameTime.TotalGameTime.TotalMilliseconds)
            {
                _speed = false;
                World.Instance.SetSpeedDisplay(GlobalStructs.PowerUpStatus.FALSE);
            }

            // Clamping happens before this frame's move, so the position can go past the 32 to
            // 1890 range by one step until the next Update. For example, X at 1889 moving at speed
            // 10 becomes 1899 and is drawn there once.
            if (_position.X < 32f)
            {
                _position.X = 32f;
            }

            if (_position.Y < 32f)
            {
                _position.Y = 32f;
            }

            if (_position.X > 1890f)
            {
                _position.X = 1890f;
            }

            if (_position.Y > 1890f)
            {
                _position.Y = 1890f;
            }

            // The step is the momentum times 10 with speed or 7 without, applied per frame and not
            // scaled by elapsed time.
            if (_nextPosition.X != 0 || _nextPosition.Y != 0)
            {
                if (_speed)
                {
                    _position += _nextPosition * 10;
                    World.Instance.PlayerMoved();

                    // Picks the trail colour: a result below 1 gives orange, below 2 gives yellow,
                    // and anything else gives blue. The normal trail below picks only between
                    // orange and yellow.
                    int number = World.Instance.RandomNumber(3);
                    GlobalStructs.ParticleColour colour;

                    if (number < 1)
                    {
                        colour = GlobalStructs.ParticleColour.ORANGE;
                    }
                    else if (number < 2)
                    {
                        colour = GlobalStructs.ParticleColour.YELLOW;
                    }
                    else
                    {
                        colour = GlobalStructs.ParticleColour.BLUE;
                    }
                    // The particle is fired opposite the direction of movement. Its angle is
                    // shifted by -0.25 plus RandomNumber(500)/1000 radians and its speed scaled by
                    // RandomNumber(150)/100, so if RandomNumber(n) returns 0 to n-1, the spread
                    // stays within about ±0.25 radians.
                    World.Instance.SpawnParticle(colour, _position, AngleToVector(VectorToAngle(-_nextPosition) - 0.25f + (World.Instance.RandomNumber(500) / 1000.0f)) * (World.Instance.RandomNumber(150) / 100.0f), World.Instance.RandomNumber(1600), 0.1f, World.Instance.RandomNumber(1000) / 100000.0f);
                }
                else
                {
                    _position += _nextPosition * 7;
                    World.Instance.PlayerMoved();

                    GlobalStructs.ParticleColour colour;
                    
                    if (World.Instance.RandomNumber(2) < 1)
                    {
                        colour = GlobalStructs.ParticleColour.ORANGE;
                    }
                    else
                    {
                        colour = GlobalStructs.ParticleColour.YELLOW;
                    }
                    World.Instance.SpawnParticle(colour, _position, AngleToVector(VectorToAngle(-_nextPosition) - 0.25f + (World.Instance.RandomNumber(500) / 1000.0f)) * (World.Instance.RandomNumber(150) / 100.0f), World.Instance.RandomNumber(800), 0.1f, World.Instance.RandomNumber(1000) / 100000.0f);
                }

            }

            // Each component moves 0.05 toward zero per frame and snaps to zero once its size
            // drops below 0.2. A component at 1.0 reaches zero after about 17 frames. Positive and
            // negative values are handled by separate blocks, and a value snapped to 0 matches
            // neither of the later tests.
            if (_nextPosition.X > 0)
            {
                _nextPosition.X -= 0.05f;
                if (_nextPosition.X < 0.2)
                {
                    _nextPosition.X = 0;
                }
            }

            if (_nextPosition.Y > 0)
            {
                _nextPosition.Y -= 0.05f;
                if (_nextPosition.Y < 0.2)
                {
                    _nextPosition.Y = 0;
                }
            }


            if (_nextPosition.X < 0)
            {
                _nextPosition.X += 0.05f;
                if (_nextPosition.X > -0.2)
                {
                    _nextPosition.X = 0;
                }
            }

            if (_nextPosition.Y < 0)
            {
                _nextPosition.Y += 0.05f;
                if (_nextPosition.Y > -0.2)
                {
                    _nextPosition.Y = 0;
                }
            }

            // Scrolls the view when the player comes within 300 px of its left or top edge, or 980
            // px from its left and 420 px from its top, but only when not moving away from that
            // edge. The last argument, 0 to 3, tells World which edge was reached.
            if (_position.X - World.Instance.GetWorldView().X <= 300f && _nextPosition.X <= 0)
            {
                World.Instance.ChangeWorldView(new Vector2(_position.X, 0), 0);
            }

            if (_position.X - World.Instance.GetWorldView().X >= 980f && _nextPosition.X >= 0)
            {
                World.Instance.ChangeWorldView(new Vector2(_position.X, 0), 1);
            }

            if (_position.Y - World.Instance.GetWorldView().Y <= 300f && _nextPosition.Y <= 0)
            {
                World.Instance.ChangeWorldView(new Vector2(0, _position.Y), 2);
            }

            if (_position.Y - World.Instance.GetWorldView().Y >= 420f && _nextPosition.Y >= 0)
            {
                World.Instance.ChangeWorldView(new Vector2(0, _position.Y), 3);
            }

            // The count keeps running while _canFire is already open, so the next shot can come
            // sooner than _fireRate. For example, with a rate of 200 and the count at 150 when a
            // shot is fired, firing reopens about 50 ms later.
            _timeSinceLastFire += gameTime.ElapsedGameTime.Milliseconds;

            if (_timeSinceLastFire > _fireRate)
            {
                _timeSinceLastFire = 0;
                _canFire = true;
            }

            _timeSinceLastBomb += gameTime.ElapsedGameTime.Milliseconds;

            if (_timeSinceLastBomb > _bombRate)
            {
                _timeSinceLastBomb = 0;
                _canBomb = true;
            }

            // Runs after movement and clamping, so the boxes match the position that collision
            // checks will see this frame.
            for (int i = 0; i < _collisionBoxes.Count(); i++)
            {
                _collisionBoxes[i].Update(_position);
            }

            _boundingBox.Update(_position);

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the Player.
        /// </summary>
        public override void Draw()
        {
            Vector2 position;

            // Converts world coordinates to screen coordinates by subtracting the camera offset.
            position = _position - World.Instance.GetWorldView();
                
            // _frame is never changed in this class, so column 0 of the sprite sheet is always
            // drawn. The sprite rotates around (45, 36) to face the last stick direction.
            GFX.Gfx.Instance.drawSprite(_gfxId, position, new Point(_frame, 0),
                _playerDirection, new Vector2(45, 36));

            // Sprite 35 is drawn at the same spot, rotated toward the last firing vector. Before
            // any shot that vector is zero, and Atan2(0, 0) gives 0.
            GFX.Gfx.Instance.drawSprite(35, position, new Point(0, 0),
                VectorToAngle(_firingVector), new Vector2(45, 36));
            base.Draw();
        }


        /// <summary>
        /// Returns the alive boolean
        /// </summary>
        public override Boolean Alive
        {
            get { return _alive; }
        }

        /// <summary>
        /// Sets the new position 
        /// </summary>
        public override void SetPosition(Vector2 position)
        {
            _position = position;
        }

        /// <summary>
        /// Returns the WorldId
        /// </summary>
        public override int GetWorldId
        {
            get { return _worldId; }
        }

        /// <summary>
        /// Returns the position
        /// </summary>
        public override Vector2 GetPosition
        {
            get { return _position; }
        }


        /// Returns the GfxId
        public override int GfxId
        {
            get { return _gfxId; }
        }

        /// <summary>
        /// Returns the side
        /// </summary>
        public override GlobalStructs.Side GetSide
        {
            get { return _side; }
        }

        /// <summary>
        ///Kills the Player.
        /// </summary>
        /// <param name="gameTime"> The current time.</param>
        public override void Kill(GameTime gameTime)
        {
            // Only the first collision box is deleted. The others and the bounding box stay as
            // they are.
            _alive = false;
            _collisionBoxes[0].DeleteBox();
            base.Kill(gameTime);
        }

        /// <summary>
        /// Wraps the Angle so that its between -Pi * Pi
        /// </summary>
        /// <param name="radians"> The angle </param>
        /// <returns></returns>
        private static float WrapAngle(float radians)
        {
            // Adds or subtracts 2π until the angle lies in [-π, π]. For example, 4 becomes 4 -
            // 6.283 ≈ -2.283.
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }

            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        /// <summary>
        /// Called when there is Controller input.
        /// </summary>
        /// <param name="messageDetail"> The button currently being pressed"/></param>
        /// <param name="x"> The X axis of the button</param>
        /// <param name="y"> The Y axis of the button</param>
        public override void ControllerInput(GlobalStructs.ControllerButtons messageDetail, float x, float y)
        {
            // Stick Y is negated before use (in SetNextPosition and in the firing vectors), which
            // turns stick-up into the negative screen Y direction. The facing angle below uses -y
            // for the same reason.
            switch (messageDetail)
            {
                case GlobalStructs.ControllerButtons.LS:
                    SetNextPosition(x, y);
                    _playerDirection = (float)Math.Atan2(-y, x);
                    break;
                case GlobalStructs.ControllerButtons.RS:
                    // Fires only while the cooldown gate is open, and records the direction so
                    // Draw can rotate the second sprite.
                    if (_canFire)
                    {
                        World.Instance.FireBullet(_position, new Vector2(x, -y), _side, _bulletType);
                        _firingVector = new Vector2(x, -y);
                        _canFire = false;
                    }
                    break;
                case GlobalStructs.ControllerButtons.RT:
                    // A bomb needs both its own 7000 ms gate and a bomb in stock, and it is fired
                    // through the same World.FireBullet path with the BOMB type.
                    if (_canBomb && _bombs > 0)
                    {
                        World.Instance.FireBullet(_position, new Vector2(x ,-y), _side, GlobalStructs.BulletType.BOMB);
                        _bombs -= 1;
                        _canBomb = false;
                        World.Instance.ActivateBomb();
                    }
                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// Converts an angle to a vector
        /// </summary>
        /// <param name="angle"> The angle to convert</param>
        /// <returns> A 2D Vector</returns>
        private Vector2 AngleToVector(float angle)
        {
            // Gives a unit vector; for example, an angle of 0 gives (1, 0). VectorToAngle below is
            // its inverse up to wrapping.
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// Converts a 2D Vector to an angle
        /// </summary>
        /// <param name="vector"> The vector to convert </param>
        /// <returns> An angle </returns>
        private float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        private void SetNextPosition(float xPos, float yPos)
        {
            // Adds the stick input to the current momentum and then normalizes the sum to length
            // 1. For example, momentum (1, 0) plus stick input (0, 1) gives (1, 1), which becomes
            // (0.707, 0.707). A gentle push on the stick therefore moves as far as a full one.
            var stickInput = new Vector2(xPos, -yPos);

            _nextPosition += stickInput;

            _nextPosition.Normalize();

            if (_nextPosition.X > 1)
                _nextPosition.X = 1;

            if (_nextPosition.X < -1)
                _nextPosition.X = -1;

            if (_nextPosition.Y > 1)
                _nextPosition.Y = 1;

            if (_nextPosition.Y < -1)
                _nextPosition.Y = -1;
        }

        /// <summary>
        /// Makes the player respond to being hit.
        /// </summary>
        /// <param name="collidedWith"> The side of the entity that the player has collided with.</param>
        public override void Collide(GlobalStructs.Side collidedWith, int worldId)
        {
            // Only contact with the ENEMY side counts. The damage is taken on the next Update
            // through _collided.
            if (collidedWith == GlobalStructs.Side.ENEMY)
            {
                _collided = true;
                World.Instance.PlayerHurt();
            }
        }


        /// <summary>
        /// Returns the health
        /// </summary>
        public override int GetHealth
        {
            get { return _health; }
         }
        /// <summary>
        /// Spawns the player
        /// </summary>
        /// <param name="position">The position where the entity is spawned.</param>
        /// <param name="side">The side of the entity.</param>
        /// <param name="health">The health of the entity</param>
        /// <param name="aiType">The AIType of the entity (if an enemy).</param>
        /// <param name="direction"> The direction the entity is facing (if an enemy).</param>
        public override void Spawn(Vector2 position, GlobalStructs.Side side, int health = 0, GlobalStructs.AIType aiType = GlobalStructs.AIType.FOLLOW, int direction = 0)
        {
            // Resets lives and bombs to the starting settings and health to the passed value. With
            // the default health of 0, the next Update would call PlayerDies at once.
            _collisionBoxes[0].CreateBox(new Rectangle((int)position.X, (int)position.Y, 70, 70), -35, -35);
            _alive = true;
            _position = position;
            _hasWeapon = false;
            _side = side;
            _health = health;
            _lives = Settings.STARTINGLIVES;
            _bombs = Settings.STARTINGBOMBS;
        }


        /// <summary>
        /// Returns how many lives the player has.
        /// </summary>
        public override int GetLives
        {
            get { return _lives; }
        }

        /// <summary>
        /// Called when the player dies.
        /// Effectively removes one life and resets the health.
        /// </summary>
        /// <param name="gameTime"> The current time.</param>
        public void PlayerDies(GameTime gameTime)
        {
            // Notifies World before changing any stats. Lives never drop below 0, bombs are topped
            // up to at least 2, and health is restored to full. The position is left unchanged.
            World.Instance.PlayerDies(gameTime);

            _lives -= 1;
            if(_lives < 0)
            {
                _lives = 0;
            }

            if(_bombs < 2)
            {
                _bombs = 2;
            }
            _health = 1000;
        }


        /// <summary>
        /// Makes the player respond to being hit by a power up.
        /// </summary>
        /// <param name="powerUpType"> The power up that was just collected.</param>
        public override void CollectPowerUp(GlobalStructs.PowerUpType powerUpType)
        {
            // Only raises flags, so health, lives, bombs and timers change on the next Update. The
            // weapon and speed displays switch to HAS at once, and World is told about every
            // pickup, including types with no case here.
            switch (powerUpType)
            {
                case GlobalStructs.PowerUpType.HEALTH:
                    _canAddHealth = true;
                    break;
                case GlobalStructs.PowerUpType.LIFE:
                    _canAddLife = true;
                    break;
                case GlobalStructs.PowerUpType.WEAPON:
                    _canAddWeapon = true;
                    World.Instance.SetWeaponDisplay(GlobalStructs.PowerUpStatus.HAS);
                    break;
                case GlobalStructs.PowerUpType.BOMB:
                    _canAddBomb = true;
                    break;
                case GlobalStructs.PowerUpType.SPEED:
                    World.Instance.SetSpeedDisplay(GlobalStructs.PowerUpStatus.HAS);
                    _canAddSpeed = true;
                    break;
            }

            World.Instance.PowerUpObtained((int)powerUpType);
        }
     
        /// <summary>
        /// Returns no power up type.
        /// </summary>
        public override GlobalStructs.PowerUpType GetPowerUpType
        {
            // The player never carries a power-up, so this always reports NONE.
            get { return GlobalStructs.PowerUpType.NONE; }
        }

        /// <summary>
        /// Gets the bombs.
        /// </summary>
        public override int GetBombs
        {
            get { return _bombs; }
        }

        /// <summary>
        /// Gets the Bullet Type.
        /// </summary>
        public override GlobalStructs.BulletType GetBulletType
        {
            get { return _bulletType; }
        }

        /// <summary>
        /// Advances the wave. Called when the wave is advanced.
        /// Changes various values to account for waving advancing
        /// </summary>
        public override void AdvanceWave()
        {
            // Pushes back the expiry of any active speed or weapon power-up by WAVEDELAY
            // milliseconds; inactive timers are left alone.
            if (_speed)
            {
                _hasSpeedUntill += Settings.WAVEDELAY;
            }

            if (_hasWeapon)
            {
                _hasWeaponUntill += Settings.WAVEDELAY;
            }
        }


        /// <summary>
        /// Gets the amount of colisionboxes the Player has
        /// </summary>
        public override int GetBoxes
        {
            // Always 5, the fixed size of the collision box array.
            get {   return _collisionBoxes.Count();}
        }

        /// <summary>
        /// Gets a rectangle based on an ID specified
        /// </summary>
        /// <param name="id"> The ID of the rect</param>
        /// <returns> A rectangle</returns>
        public override Rectangle GetRect(int id)
        {
            // Unlike SetRect there is no range check here, so an id outside 0 to 4 throws
            // IndexOutOfRangeException.
            return _collisionBoxes[id].GetRect();
        }

        /// <summary>
        /// Sets a rectangle based on an ID specified
        /// </summary>
        /// <param name="id"> The ID of the rect</param>
        public override void SetRect(int id)
        {
            // An id at or past the box count stores an empty rectangle instead of throwing.
            if (id >= _collisionBoxes.Count())
            {
                _collRect = new Rectangle(0, 0, 0, 0);
            }
            else
            {
                _collRect = _collisionBoxes[id].GetRect();
            }
        }

        /// <summary>
        /// Gets the Bounding Box of TheEntitiy
        /// </summary>
        public override Rectangle GetBoundingBox
        {
            get { return _boundingBox.GetRect(); }
        }

        /// <summary>
        /// Gets the map square that the entity is in.
        /// </summary>
        public override int GetMapSquare()
        {
            // Value last computed in Update, so it reflects the position from before that frame's
            // move.
            return _mapSquare;
        }

    }
}
