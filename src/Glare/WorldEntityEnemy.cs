/*
 * Runs one enemy ship that is built dead and brought to life by Spawn, which sets its sprite, fire
 * rate, collision boxes and per-type settings from the AI type and the extra direction argument.
 * Each Update moves the enemy along _nextPosition, scaled by a factor for its AI type and by the
 * world's enemy speed. It then runs the AI branch, which aims _firingVector at a target through
 * SetPlayerVector and bends _nextPosition toward it through SetNextPosition, so a heading chosen
 * in one frame drives movement in the next. Shots, deaths, scores and the player's position all go
 * through World.Instance. Collide lowers health, and the next Update passes a non-positive health
 * to Kill, which scores only when the player did damage.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Glare
{
    /// <summary>
    /// One instance is reused across lives: Kill clears Alive and Spawn resets the per-life state,
    /// while _nextPosition and _fireRate can carry over for AI types that do not set them.
    /// </summary>
    class WorldEntityEnemy : WorldEntity
    {
        /// <summary>
        /// Id given at construction and handed back to World.EnemyDies so the world can identify
        /// which enemy died.
        /// </summary>
        private int _worldId;
        /// <summary>
        /// Sprite id; Spawn replaces it for every non-boss type, and for bosses only when the
        /// direction argument is 1 to 5.
        /// </summary>
        private int _gfxId;
        private Vector2 _position;
        /// <summary>
        /// Heading added to _position each Update after scaling. SetNextPosition keeps each
        /// component within -1 to 1, so on a diagonal the length can reach about 1.41; its angle
        /// also rotates most sprites.
        /// </summary>
        private Vector2 _nextPosition;
        private Vector2 _velocity;
        private int _frame;
        private bool _alive;
        private GlobalStructs.Side _side;
        private GlobalStructs.BulletType _bulletType;
        private int _health;
        private GlobalStructs.AIType _aiType;
        private PathType _pathType;
        private Direction _direction;
        private bool _playerDamage;
        /// <summary>
        /// Direction toward the current steering target, made unit length by SetPlayerVector; every
        /// bullet this enemy fires travels along it, and it points along +X until the first aim.
        /// </summary>
        private Vector2 _firingVector = new Vector2(1, 0);
        private Rectangle _collRect;
        /// <summary>
        /// Last target passed to SetPlayerVector; the firing range checks measure from here rather
        /// than calling World again.
        /// </summary>
        private Vector2 _playerPosition = new Vector2(0, 0);
        /// <summary>
        /// Hit boxes served by id through GetRect and SetRect; the array holds exactly one box.
        /// </summary>
        private CollisionBox[] _collisionBoxes = new CollisionBox[1];
        /// <summary>
        /// Outer box returned by GetBoundingBox; 70 by 70 for ordinary enemies, 150 to 400 square
        /// for bosses depending on the variant.
        /// </summary>
        private CollisionBox _boundingBox = new CollisionBox();
        private bool _hitWithBomb;
        /// <summary>
        /// Spin angle in radians, advanced every Update by the ORBIT and BOSS branches; it rotates
        /// the ORBIT sprite and sets the start of boss 4's bullet ring.
        /// </summary>
        private float _facing;
        /// <summary>
        /// ORBIT phase offset in radians, chosen by SetAngleOffset from the spawn direction.
        /// </summary>
        private float _startPoint;
        /// <summary>
        /// Boss variant, 1 to 5, picking both the firing pattern in Update and the sprite layout in
        /// Draw; Spawn copies it from the direction argument.
        /// </summary>
        private int _bossType = 1;
        /// <summary>
        /// Minimum milliseconds between shots; SWARM and ORBIT spawns leave it at whatever it
        /// already holds, 300 on a fresh instance.
        /// </summary>
        private int _fireRate = 300;
        private int _timeSinceLastFire = 0;
        private bool _canFire = true;
        /// <summary>
        /// Milliseconds since Spawn, driving the ORBIT circle and its 30 second limit.
        /// </summary>
        private int _timeSinceSpawn;
        /// <summary>
        /// Row-major map region index, rebuilt every Update from the position and read back through
        /// GetMapSquare.
        /// </summary>
        private int _mapSquare;

        /// <summary>
        /// Creates the enemy dead at the origin with one empty collision box and a 70 by 70
        /// bounding box offset by minus half its size; Spawn must run before the enemy moves, fires
        /// or collides.
        /// </summary>
        public WorldEntityEnemy(int worldId, int gfxId, int health, int side, int lives, int movementSpeed, int width, int height) {
            _worldId = worldId;
            _alive = false;
            _position = new Vector2(0, 0);
            _gfxId = gfxId;
            _health = health;
            _collisionBoxes[0] = new CollisionBox();
            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int) _position.Y, 70, 70), -35, -35);
        }

        /// <summary>
        /// Axis a PATH enemy patrols; Spawn picks Horizontal when its direction argument is 1 and
        /// Vertical for any other value.
        /// </summary>
        public enum PathType
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Which end of the patrol a PATH enemy is heading for; Forwards means X or Y is
        /// increasing.
        /// </summary>
        public enum Direction
        {
            Forwards,
            Backwards
        }

        /// <summary>
        /// Order matters: the death check comes first, then region index, clamp, movement with last
        /// frame's heading, fire cooldown, AI steering and firing, and finally the collision boxes
        /// follow the new position.
        /// </summary>
        public override void Update(GameTime gameTime) {
            // Checking health before anything else means a destroyed enemy neither moves nor fires
            // in the frame it dies.
            if (_health <= 0) {
                Kill(gameTime);
                return;
            }

            _timeSinceSpawn += gameTime.ElapsedGameTime.Milliseconds;

            // Whole regions down and across; the index is row times regions per row plus column,
            // so the first region of the second row comes right after the last region of the
            // first.
            int y = (int)(_position.Y / Settings.MAPREGIONSIZE);
            int x = (int)(_position.X / Settings.MAPREGIONSIZE);
            _mapSquare = (y * Settings.MAPREGIONS) + x;

            // Each axis is held to 32..1890 before this frame's step, so a step can carry the
            // enemy past the limit until the next Update pulls it back.
            if (_position.X < 32) {
                _position.X = 32;
            }
            if (_position.Y < 32) {
                _position.Y = 32;
            }
            if (_position.X > 1890) {
                _position.X = 1890;
            }
            if (_position.Y > 1890) {
                _position.Y = 1890;
            }

            // A zero heading skips movement. The scale per AI type is PATH 5, FOLLOW 3,
            // FOLLOW_SHOOT 2, SWARM and ORBIT 4 and BOSS 1, each times the world enemy speed;
            // SHOOT_AT has no case and never moves.
            if (_nextPosition.X != 0 || _nextPosition.Y != 0) {
                switch (_aiType) {
                    case GlobalStructs.AIType.PATH:
                        _position += _nextPosition * 5.0f * World.Instance.GetEnemySpeed();
                        break;
                    case GlobalStructs.AIType.FOLLOW:
                        _position += _nextPosition * 3.0f * World.Instance.GetEnemySpeed();
                        break;
                    case GlobalStructs.AIType.FOLLOW_SHOOT:
                        _position += _nextPosition * 2.0f * World.Instance.GetEnemySpeed();
                        break;
                    case GlobalStructs.AIType.SWARM:
                        _position += _nextPosition * 4.0f * World.Instance.GetEnemySpeed();
                        break;
                    case GlobalStructs.AIType.ORBIT:
                        _position += _nextPosition * 4.0f * World.Instance.GetEnemySpeed();
                        break;
                    case GlobalStructs.AIType.BOSS:
                        // Stops within 400 of the player, keeping its heading
                        if ((World.Instance.GetPlayerPosition() - _position).Length() >= 400) {
                            _position += _nextPosition * World.Instance.GetEnemySpeed();
                        }
                        break;
                }
            }

            // Cooldown adds frame time and, once past _fireRate, restarts at 0 and arms a shot;
            // with a rate of 300 and 16 ms frames the shot arms on the 19th frame at 304. _canFire
            // then stays true until a branch actually fires.
            _timeSinceLastFire += gameTime.ElapsedGameTime.Milliseconds;
            if (_timeSinceLastFire > _fireRate) {
                _timeSinceLastFire = 0;
                _canFire = true;
            }

            switch (_aiType) {
                #region FOLLOW
                // Passing the negated Y cancels the sign flip inside SetNextPosition, so
                // _firingVector itself is added to the heading and the enemy turns gradually
                // toward the player.
                case GlobalStructs.AIType.FOLLOW:
                    SetPlayerVector(World.Instance.GetPlayerPosition());

                    SetNextPosition(_firingVector.X, -_firingVector.Y);
                    break;
                #endregion
                #region FOLLOW_SHOOT
                case GlobalStructs.AIType.FOLLOW_SHOOT:
                    SetPlayerVector(World.Instance.GetPlayerPosition());
                    SetNextPosition(_firingVector.X, -_firingVector.Y);

                    // Fires one bullet only when armed and within 400 of the player, then disarms
                    // until the cooldown passes again.
                    if (_canFire) {
                        Vector2 distanceVector = _playerPosition - _position;
                        if (distanceVector.Length() <= 400) {
                            World.Instance.FireBullet(_position, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                            _canFire = false;
                        }
                    }
                    break;
                #endregion
                #region SHOOT_AT
                case GlobalStructs.AIType.SHOOT_AT:
                    SetPlayerVector(World.Instance.GetPlayerPosition());
                    // The heading is zeroed every frame, so this enemy stays where it spawned
                    // while turning its aim; its body angle comes from Atan2 of zero, which is 0.
                    _nextPosition = new Vector2(0, 0);

                    if (_canFire) {
                        Vector2 distanceVector = _playerPosition - _position;
                        if (distanceVector.Length() <= 500) {
                            World.Instance.FireBullet(_position, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                            _canFire = false;
                        }
                    }
                    break;
                #endregion
                #region PATH
                case GlobalStructs.AIType.PATH:
                    switch (_pathType) {
                        #region HORIZONTAL
                        // SetNextPosition(1, 0) adds 1 to X, which clamps at 1. On reversal the
                        // first backward frame takes X from 1 to 0 and the next to -1, so the turn
                        // takes two frames; the patrol runs between X 90 and 1800.
                        case PathType.Horizontal:
                            switch (_direction) {
                                case Direction.Forwards:
                                    SetNextPosition(1, 0);

                                    if (_position.X >= 1800) {
                                        _direction = Direction.Backwards;
                                    }

                                    break;

                                case Direction.Backwards:
                                    SetNextPosition(-1, 0);

                                    if (_position.X <= 90) {
                                        _direction = Direction.Forwards;
                                    }

                                    break;
                            }
                            break;
                        #endregion
                        #region VERTICAL
                        case PathType.Vertical:
                            // Clearing X keeps a vertical patroller from drifting sideways with a
                            // heading left from an earlier life.
                            _nextPosition.X = 0;
                            switch (_direction) {
                                case Direction.Forwards:
                                    // SetNextPosition negates Y, so this adds +1 to Y and the
                                    // enemy moves toward larger Y until it reaches 1800, then
                                    // returns to 150.
                                    SetNextPosition(0, -1);

                                    if (_position.Y >= 1800) {
                                        _direction = Direction.Backwards;
                                    }

                                    break;

                                case Direction.Backwards:
                                    SetNextPosition(0, 1);

                                    if (_position.Y <= 150) {
                                        _direction = Direction.Forwards;
                                    }

                                    break;
                            }
                            break;
                        #endregion
                    }
                    break;
                #endregion
                #region SWARM
                case GlobalStructs.AIType.SWARM:
                    // SWARM aims at the player unless a friendly bullet is found within 200.
                    SetPlayerVector(World.Instance.GetPlayerPosition());

                    Vector2 bulletPosition = World.Instance.SearchForBullet(GlobalStructs.Side.FRIENDLY, _position);

                    if ((bulletPosition - _position).Length() < 200) {
                        // Here _firingVector becomes the raw, unnormalised offset to the bullet,
                        // so its components are usually large and the clamp in SetNextPosition
                        // pushes the heading to full speed away from the bullet on each axis.
                        _firingVector = bulletPosition - _position;
                        // Negating X here and Y inside SetNextPosition adds the exact opposite of
                        // the offset, steering away from the bullet.
                        SetNextPosition(-_firingVector.X, _firingVector.Y);
                    } else {
                        SetNextPosition(_firingVector.X, -_firingVector.Y);
                    }

                    break;
                #endregion
               #region ORBIT
                case GlobalStructs.AIType.ORBIT:
                    // For the first 30000 ms the target is a point 400 from the player at angle (t
                    // / 6000) times 2π plus _startPoint, one lap every 6 seconds; at t = 1500 with
                    // _startPoint 0 the angle is π/2 and the target is the player plus (0, 400).
                    // After that it heads straight for the player.
                    Vector2 playerNowPosition = new Vector2(0, 0);
                    if(_timeSinceSpawn <= 30000) {
                        playerNowPosition = World.Instance.GetPlayerPosition() + (AngleToVector(((_timeSinceSpawn / 6000.0f) * 2.0f * (float)Math.PI) + _startPoint) * 400);
                        SetPlayerVector(playerNowPosition);
                    } else {
                        SetPlayerVector(World.Instance.GetPlayerPosition());
                    }

                    SetNextPosition(_firingVector.X, -_firingVector.Y);
                    // Adds π/32 each frame, one full spin every 64 frames; only Draw uses it for
                    // this type.
                    _facing += (float)Math.PI / 32;

                    break;
                #endregion
                #region BOSS
                case GlobalStructs.AIType.BOSS:
                    // BOSS steers toward the player while 400 or farther away; closer in it adds
                    // nothing, and the movement step earlier in Update also stops.
                    Vector2 _bossPlayerPosition = World.Instance.GetPlayerPosition();
                    SetPlayerVector(_bossPlayerPosition);
                    _facing += (float)Math.PI / 64;

                    Vector2 distance = _bossPlayerPosition - _position;
                    if (distance.Length() < 400) {
                        SetNextPosition(0, 0);
                    } else {
                        SetNextPosition(_firingVector.X, -_firingVector.Y);
                    }

                    // Bosses fire from up to 1000 away; every bullet in every pattern flies along
                    // _firingVector toward the player, and only the spawn points differ.
                    if (_canFire) {
                        Vector2 distanceVector = _playerPosition - _position;
                        if (distanceVector.Length() <= 1000) {
                            // Variants outside 1 to 5 match no case, so such a boss moves but
                            // never fires.
                            switch (_bossType) {
                                #region BOSS1
                                case 1:
                                    // Unit copy of the heading, used to rotate the side spawn
                                    // points with the ship.
                                    Vector2 normalisedNextPosition = _nextPosition;
                                    normalisedNextPosition.Normalize();

                                    // Offset (73, 68) - (48, 33) = (25, 35), length about 43; the
                                    // two side bullets leave 43 from the centre at the heading
                                    // plus and minus the angle of (-25, -35), mirrored about the
                                    // nose.
                                    Vector2 _bossWingTipPosition = new Vector2(73, 68) - new Vector2(70 - 22, 70 - 37);
                                    float _bossWingTipDistance = _bossWingTipPosition.Length();
                                    _bossWingTipPosition.Normalize();

                                    // The nose bullet uses the unnormalised heading, so its
                                    // distance from the centre is 40 times the heading's length.
                                    World.Instance.FireBullet(_position + _nextPosition * 40, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-_bossWingTipPosition)) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-_bossWingTipPosition)) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    _canFire = false;
                                    break;
                                #endregion
                                #region BOSS2
                                case 2:
                                    normalisedNextPosition = _nextPosition;
                                    normalisedNextPosition.Normalize();

                                    // Offset (-25, 0) gives length 25, and the negated offset has
                                    // angle 0, so the two side bullets leave 25 out at exactly 90
                                    // degrees either side of the heading, with a nose bullet 45
                                    // ahead.
                                    _bossWingTipPosition = new Vector2(250, 250) - new Vector2(275, 250);
                                    _bossWingTipDistance = _bossWingTipPosition.Length();
                                    _bossWingTipPosition.Normalize();

                                    World.Instance.FireBullet(_position + _nextPosition * 45, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-_bossWingTipPosition) - (float)Math.PI / 2) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-_bossWingTipPosition) + (float)Math.PI / 2) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    _canFire = false;
                                    break;
                                #endregion
                                #region BOSS3
                                case 3:
                                    normalisedNextPosition = _nextPosition;
                                    normalisedNextPosition.Normalize();

                                    // Offset (-28, 105) has length about 108.7; the negated
                                    // offset's angle is about -1.31 rad, so after the ±π/2 terms
                                    // the side bullets sit about 0.26 rad either side of the
                                    // heading. Two more leave along the heading at 89 and 119.
                                    _bossWingTipPosition = new Vector2(250, 250) - new Vector2(278, 145);
                                    _bossWingTipDistance = _bossWingTipPosition.Length();
                                    _bossWingTipPosition.Normalize();

                                    World.Instance.FireBullet(_position + normalisedNextPosition * (73 + 16), _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + normalisedNextPosition * (73 + 16 + 30), _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-_bossWingTipPosition) - (float)Math.PI / 2) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-_bossWingTipPosition) + (float)Math.PI / 2) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    _canFire = false;
                                    break;
                                #endregion
                                #region BOSS4
                                case 4:
                                    // Offset (13, 131) has length about 131.6. Eight bullets leave
                                    // at 45 degree steps starting at _facing plus the angle of the
                                    // negated offset, so the ring turns with the spin rather than
                                    // the heading.
                                    _bossWingTipPosition = new Vector2(250, 250) - new Vector2(237, 119);
                                    _bossWingTipDistance = _bossWingTipPosition.Length();
                                    _bossWingTipPosition.Normalize();

                                    World.Instance.FireBullet(_position + AngleToVector(_facing + VectorToAngle(-_bossWingTipPosition)) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(_facing + VectorToAngle(-_bossWingTipPosition) + (float)Math.PI / 4) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(_facing + VectorToAngle(-_bossWingTipPosition) + (float)Math.PI / 2) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(_facing + VectorToAngle(-_bossWingTipPosition) + 3 * (float)Math.PI / 4) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(_facing + VectorToAngle(-_bossWingTipPosition) + (float)Math.PI) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(_facing + VectorToAngle(-_bossWingTipPosition) - (float)Math.PI / 4) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(_facing + VectorToAngle(-_bossWingTipPosition) - (float)Math.PI / 2) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(_facing + VectorToAngle(-_bossWingTipPosition) - 3 * (float)Math.PI / 4) * _bossWingTipDistance, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    _canFire = false;
                                    break;
                                #endregion
                                #region BOSS5
                                case 5:
                                    normalisedNextPosition = _nextPosition;
                                    normalisedNextPosition.Normalize();

                                    // Two offsets: (-120, 83), length about 145.9, and (-38, 10),
                                    // length about 39.3. Each gives a mirrored pair on either side
                                    // of the heading, four bullets in all.
                                    Vector2 bossWingTipPosition1 = new Vector2(250, 250) - new Vector2(370, 167);
                                    float bossWingTipDistance1 = bossWingTipPosition1.Length();
                                    bossWingTipPosition1.Normalize();

                                    Vector2 bossWingTipPosition2 = new Vector2(250, 250) - new Vector2(288, 240);
                                    float bossWingTipDistance2 = bossWingTipPosition2.Length();
                                    bossWingTipPosition2.Normalize(); 

                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-bossWingTipPosition1) - (float)Math.PI / 2) * bossWingTipDistance1, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-bossWingTipPosition1) + (float)Math.PI / 2) * bossWingTipDistance1, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-bossWingTipPosition2) - (float)Math.PI / 2) * bossWingTipDistance2, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    World.Instance.FireBullet(_position + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-bossWingTipPosition2) + (float)Math.PI / 2) * bossWingTipDistance2, _firingVector, _side, GlobalStructs.BulletType.NORMAL);
                                    _canFire = false;
                                    break;
                                    #endregion
                            }
                        }
                    }
                    break;
                #endregion
            }   

            // Boxes move only after steering and firing, so collision tests see the position
            // reached in this frame.
            for (int i = 0; i < _collisionBoxes.Count(); ++i) {
                _collisionBoxes[i].Update(_position);
            }
            _boundingBox.Update(_position);
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws at screen position, world position minus the view offset. Bosses draw a body
        /// rotated by heading plus π/2 and turret sprites placed with the same kind of offsets used
        /// for their bullets, each turned toward the player; other types draw one body sprite, plus
        /// a turret for SHOOT_AT.
        /// </summary>
        public override void Draw() {
            Vector2 gfxPosition = _position - World.Instance.GetWorldView();
            Vector2 normalisedNextPosition = _nextPosition;
            // Unit heading so turret offsets stay at fixed distances however fast the boss moves.
            normalisedNextPosition.Normalize();
            if (_aiType == GlobalStructs.AIType.BOSS) {
                switch (_bossType) {
                    case 1:
                        Vector2 _bossWingTipPosition = new Vector2(73, 68) - new Vector2(70 - 22, 70 - 37);
                        float _bossWingTipDistance = _bossWingTipPosition.Length();
                        _bossWingTipPosition.Normalize();
                        // The origin argument pivots the body sprite; bosses 2 to 5 use (250, 250)
                        // and boss 1 uses (68, 73).
                        GFX.Gfx.Instance.drawSprite(_gfxId, gfxPosition, new Point(_frame, 0), VectorToAngle(_nextPosition) + (float)Math.PI / 2, new Vector2(70 - 2, 70 + 3));
                        // Turret sprites are rotated by the aim angle minus π/2, so they track the
                        // player independently of the body.
                        GFX.Gfx.Instance.drawSprite(38, gfxPosition + normalisedNextPosition * (40), new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(38, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-_bossWingTipPosition)) * _bossWingTipDistance, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(38, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-_bossWingTipPosition)) * _bossWingTipDistance, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        break;

                    case 2:
                        Vector2 _bossWingTipPosition2 = new Vector2(250, 250) - new Vector2(275, 250);
                        float _bossWingTipDistance2 = _bossWingTipPosition2.Length();
                        _bossWingTipPosition2.Normalize();
                        GFX.Gfx.Instance.drawSprite(_gfxId, gfxPosition, new Point(_frame, 0), VectorToAngle(_nextPosition) + (float)Math.PI / 2, new Vector2(250, 250));
                        GFX.Gfx.Instance.drawSprite(38, gfxPosition + normalisedNextPosition * (45), new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(38, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-_bossWingTipPosition2) - (float)Math.PI / 2) * _bossWingTipDistance2, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(38, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-_bossWingTipPosition2) + (float)Math.PI / 2) * _bossWingTipDistance2, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        break;

                    case 3:
                        Vector2 _bossWingTipPosition3 = new Vector2(250, 250) - new Vector2(278, 145);
                        float _bossWingTipDistance3 = _bossWingTipPosition3.Length();
                        _bossWingTipPosition3.Normalize();
                        GFX.Gfx.Instance.drawSprite(_gfxId, gfxPosition, new Point(_frame, 0), VectorToAngle(_nextPosition) + (float)Math.PI / 2, new Vector2(250, 250));
                        GFX.Gfx.Instance.drawSprite(56, gfxPosition + normalisedNextPosition * (73 + 16), new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(56, gfxPosition + normalisedNextPosition * (73 + 16 + 30), new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(56, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-_bossWingTipPosition3) - (float)Math.PI / 2) * _bossWingTipDistance3, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(56, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-_bossWingTipPosition3) + (float)Math.PI / 2) * _bossWingTipDistance3, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        break;

                    case 4:
                        Vector2 _bossWingTipPosition4 = new Vector2(250, 250) - new Vector2(237, 119);
                        float _bossWingTipDistance4 = _bossWingTipPosition4.Length();
                        _bossWingTipPosition4.Normalize();
                        // Boss 4's body spins with _facing instead of following its heading, and
                        // its eight turrets sit on a ring of radius about 131.6 stepped every 45
                        // degrees.
                        GFX.Gfx.Instance.drawSprite(_gfxId, gfxPosition, new Point(_frame, 0), _facing + (float)Math.PI / 2, new Vector2(250, 250));
                        GFX.Gfx.Instance.drawSprite(38, gfxPosition + AngleToVector(_facing + VectorToAngle(_bossWingTipPosition4) + (float)Math.PI / 2) * _bossWingTipDistance4, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(62, gfxPosition + AngleToVector(_facing + VectorToAngle(_bossWingTipPosition4) + (float)Math.PI / 4 + (float)Math.PI / 2) * _bossWingTipDistance4, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(56, gfxPosition + AngleToVector(_facing + VectorToAngle(_bossWingTipPosition4) + (float)Math.PI / 2 + (float)Math.PI / 2) * _bossWingTipDistance4, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(57, gfxPosition + AngleToVector(_facing + VectorToAngle(_bossWingTipPosition4) + 3 * (float)Math.PI / 4 + (float)Math.PI / 2) * _bossWingTipDistance4, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(38, gfxPosition + AngleToVector(_facing + VectorToAngle(_bossWingTipPosition4) + (float)Math.PI + (float)Math.PI / 2) * _bossWingTipDistance4, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(57, gfxPosition + AngleToVector(_facing + VectorToAngle(_bossWingTipPosition4) - (float)Math.PI / 4 + (float)Math.PI / 2) * _bossWingTipDistance4, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(56, gfxPosition + AngleToVector(_facing + VectorToAngle(_bossWingTipPosition4) - (float)Math.PI / 2 + (float)Math.PI / 2) * _bossWingTipDistance4, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(62, gfxPosition + AngleToVector(_facing + VectorToAngle(_bossWingTipPosition4) - 3 * (float)Math.PI / 4 + (float)Math.PI / 2) * _bossWingTipDistance4, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        break;

                    case 5:
                        Vector2 bossWingTipPosition1 = new Vector2(250, 250) - new Vector2(370, 167);
                        float bossWingTipDistance1 = bossWingTipPosition1.Length();
                        bossWingTipPosition1.Normalize();
                        Vector2 bossWingTipPosition2 = new Vector2(250, 250) - new Vector2(288, 240);
                        float bossWingTipDistance2 = bossWingTipPosition2.Length();
                        bossWingTipPosition2.Normalize();

                        GFX.Gfx.Instance.drawSprite(_gfxId, gfxPosition, new Point(_frame, 0), VectorToAngle(_nextPosition) + (float)Math.PI / 2, new Vector2(250, 250));
                        GFX.Gfx.Instance.drawSprite(57, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-bossWingTipPosition1) - (float)Math.PI / 2) * bossWingTipDistance1, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(57, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-bossWingTipPosition1) + (float)Math.PI / 2) * bossWingTipDistance1, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(57, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) - VectorToAngle(-bossWingTipPosition2) - (float)Math.PI / 2) * bossWingTipDistance2, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        GFX.Gfx.Instance.drawSprite(57, gfxPosition + AngleToVector(VectorToAngle(normalisedNextPosition) + VectorToAngle(-bossWingTipPosition2) + (float)Math.PI / 2) * bossWingTipDistance2, new Point(0, 0), VectorToAngle(_firingVector) - (float)Math.PI / 2, new Vector2(25, 25));
                        break;
                }
            } else {
                if (_aiType == GlobalStructs.AIType.SHOOT_AT) {
                    // SHOOT_AT draws its body at the heading angle and a second sprite, id 51, at
                    // the aim angle on the same spot, so the upper part turns toward the player
                    // while the base stays still.
                    GFX.Gfx.Instance.drawSprite(_gfxId, gfxPosition, new Point(_frame, 0), VectorToAngle(_nextPosition), new Vector2(45, 36));
                    GFX.Gfx.Instance.drawSprite(51, gfxPosition, new Point(_frame, 0), VectorToAngle(_firingVector), new Vector2(45, 36));
                } else if (_aiType == GlobalStructs.AIType.ORBIT) {
                    // ORBIT ignores its heading when drawn and shows only the constant spin in
                    // _facing.
                    GFX.Gfx.Instance.drawSprite(_gfxId, gfxPosition, new Point(_frame, 0), _facing, new Vector2(45, 36));
                } else {
                    GFX.Gfx.Instance.drawSprite(_gfxId, gfxPosition, new Point(_frame, 0), VectorToAngle(_nextPosition), new Vector2(38, 30));
                }
            }
            
            base.Draw();
        }

        /// <summary>
        /// False from construction until Spawn, and again as soon as Kill runs.
        /// </summary>
        public override bool Alive {
            get { return _alive; }
        }

        /// <summary>
        /// Angle in radians of the vector from +X, via Atan2 of Y and X; a zero vector gives 0.
        /// </summary>
        private float VectorToAngle(Vector2 vector) {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// Only the centre moves here; the collision and bounding boxes catch up on the next
        /// Update.
        /// </summary>
        public override void SetPosition(Vector2 position) {
            _position = position;
        }

        public override Vector2 GetPosition {
            get { return _position; }
        }

        public override int GfxId {
            get { return _gfxId; }
        }

        public override GlobalStructs.Side GetSide {
            get { return _side; }
        }

        /// <summary>
        /// Kill always marks the enemy dead and removes its hit box. Score, bomb credit and kill
        /// count are reported only when the player caused damage since the last Kill.
        /// </summary>
        public override void Kill(GameTime gameTime) {
            _alive = false;
            if (_playerDamage) {
                // Points per type: FOLLOW and PATH 1, FOLLOW_SHOOT and SHOOT_AT 2, SWARM and ORBIT
                // 3, BOSS 10.
                int score = 0;
                switch (_aiType) {
                    case GlobalStructs.AIType.FOLLOW:
                        score = 1;
                        break;
                    case GlobalStructs.AIType.FOLLOW_SHOOT:
                        score = 2;
                        break;
                    case GlobalStructs.AIType.PATH:
                        score = 1;
                        break;
                    case GlobalStructs.AIType.SHOOT_AT:
                        score = 2;
                        break;
                    case GlobalStructs.AIType.SWARM:
                        score = 3;
                        break;
                    case GlobalStructs.AIType.ORBIT:
                        score = 3;
                        break;
                    case GlobalStructs.AIType.BOSS:
                        score = 10;
                        break;
                }
                if (_hitWithBomb) {
                    World.Instance.EnemyKilledByBomb();
                }
                World.Instance.EnemyDies(_worldId, _position, gameTime, score);
                World.Instance.AddEnemyKill(_aiType, _bossType);
                // Clearing the flag makes a repeated Kill report no second score, kill or bomb
                // credit.
                _playerDamage = false;
            }
            // BossDies runs whenever a boss is killed, whether or not the player did the damage.
            if (_aiType == GlobalStructs.AIType.BOSS) {
                World.Instance.BossDies();
            }
            _collisionBoxes[0].DeleteBox();
            base.Kill(gameTime);
        }

        /// <summary>
        /// Brings an angle into the range -π to π by whole turns; 4 rad becomes about -2.28, and -4
        /// rad becomes about 2.28.
        /// </summary>
        static float WrapAngle(float radians) {
            while (radians < -MathHelper.Pi) {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi) {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        public override void ControllerInput(GlobalStructs.ControllerButtons messageDetail, float messageValue, float messageValue2) {
        }

        /// <summary>
        /// Adds (xPos, -yPos) to the heading and clamps each component to -1..1 on its own. Callers
        /// pass a negated Y so the net change is the vector they mean; e.g. aim (0.6, 0.8) called
        /// as (0.6, -0.8) moves a heading of (0.9, 0.5) to (1.5, 1.3), clamped to (1, 1).
        /// </summary>
        void SetNextPosition(float xPos, float yPos) {
            Vector2 addToPosition = new Vector2(xPos, -yPos);

            _nextPosition += addToPosition;
            if (_nextPosition.X > 1.0f) {
                _nextPosition.X = 1.0f;
            }
            if (_nextPosition.X < -1.0f) {
                _nextPosition.X = -1.0f;
            }
            if (_nextPosition.Y > 1.0f) {
                _nextPosition.Y = 1.0f;
            }
            if (_nextPosition.Y < -1.0f) {
                _nextPosition.Y = -1.0f;
            }
        }

        /// <summary>
        /// Configures a new life: clears damage and bomb flags and the spawn timer, applies
        /// per-type settings, then stores position, side, health and AI type. The direction
        /// argument means patrol axis for PATH, start angle for ORBIT and variant for BOSS.
        /// </summary>
        public override void Spawn(Vector2 position, GlobalStructs.Side side, int health, GlobalStructs.AIType aiType, int direction) {
            _playerDamage = false;
            _hitWithBomb = false;
            _timeSinceSpawn = 0;
            switch (aiType) {
                case GlobalStructs.AIType.FOLLOW:
                    _gfxId = 5;
                    _fireRate = 300;
                    _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), -35, -35);
                    // Bounding and hit boxes are both 70 by 70, offset by minus half their size.
                    _collisionBoxes[0].CreateBox(new Rectangle((int)position.X, (int)position.Y, 70, 70), -35, -35);
                    break;

                case GlobalStructs.AIType.PATH:
                    _gfxId = 9;
                    _fireRate = 300;
                    // Direction 1 patrols horizontally; anything else patrols vertically, both
                    // starting Forwards from a zero heading.
                    if (direction == 1) {
                        _pathType = PathType.Horizontal;
                    } else {
                        _pathType = PathType.Vertical;
                    }
                    _direction = Direction.Forwards;
                    _nextPosition = new Vector2(0, 0);
                    _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), -35, -35);
                    _collisionBoxes[0].CreateBox(new Rectangle((int)position.X, (int)position.Y, 70, 70), -35, -35);
                    break;

                case GlobalStructs.AIType.SHOOT_AT:
                    _gfxId = 10;
                    _fireRate = 200;
                    _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), -35, -35);
                    _collisionBoxes[0].CreateBox(new Rectangle((int)position.X, (int)position.Y, 70, 70), -35, -35);
                    break;

                case GlobalStructs.AIType.FOLLOW_SHOOT:
                    _gfxId = 11;
                    _fireRate = 500;
                    _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), -35, -35);
                    _collisionBoxes[0].CreateBox(new Rectangle((int)position.X, (int)position.Y, 70, 70), -35, -35);
                    break;

                case GlobalStructs.AIType.SWARM:
                    _gfxId = 36;
                    _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), -35, -35);
                    _collisionBoxes[0].CreateBox(new Rectangle((int)position.X, (int)position.Y, 70, 70), -35, -35);
                    break;

                case GlobalStructs.AIType.ORBIT:
                    _gfxId = 52;
                    _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), -35, -35);
                    _collisionBoxes[0].CreateBox(new Rectangle((int)position.X, (int)position.Y, 70, 70), -35, -35);
                    // Only directions 0 to 7 set an angle; others keep the previous _startPoint.
                    SetAngleOffset(direction);
                    break;

                case GlobalStructs.AIType.BOSS:
                    _fireRate = 500;
                    // Variant sets the bounding box size and sprite; boss 4 alone fires once a
                    // second, the rest every 500 ms.
                    switch (direction) {
                        case 1:
                            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 150, 150), -75, -75);
                            _gfxId = 37;
                            break;
                        case 2:
                            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 200, 200), -100, -100);
                            _gfxId = 53;
                            break;
                        case 3:
                            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 400, 400), -200, -200);
                            _gfxId = 54;
                            break;
                        case 4:
                            _fireRate = 1000;
                            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 400, 400), -200, -200);
                            _gfxId = 61;
                            break;
                        case 5:
                            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 200, 200), -100, -100);
                            _gfxId = 55;
                            break;
                    }
                    // Every boss shares a 140 by 140 hit box, independent of its bounding box.
                    _collisionBoxes[0].CreateBox(new Rectangle((int)position.X, (int)position.Y, 140, 140), -70, -70);
                    _bossType = direction;
                    // Heads for the player from the start, as it may spawn too close to turn
                    _nextPosition = World.Instance.GetPlayerPosition() - position;
                    _nextPosition.Normalize();
                    break;
            }
            // Position, side, health and type are stored after the switch, and the next Update
            // moves both boxes onto the new position.
            _alive = true;
            _position = position;
            _side = side;
            _health = health;
            _aiType = aiType;
        }

        public override void FireBullet(Vector2 position, Vector2 firingVector, GlobalStructs.Side side, GlobalStructs.BulletType bulletType) {
        }

        /// <summary>
        /// A hit from the friendly side costs 20 health, so 60 health dies on the third hit, at the
        /// next Update; a bomb hit is recorded whichever side reports it.
        /// </summary>
        public override void Collide(GlobalStructs.Side collidedWith, int worldId) {
            if (collidedWith == GlobalStructs.Side.FRIENDLY) {
                _health -= 20;
                _playerDamage = true;
            }
            if (World.Instance.IsBomb(worldId)) {
                _hitWithBomb = true;
            }
        }

        public override int GetWorldId {
            get { return _worldId; }
        }

        public override int GetHealth {
            get { return _health; }
        }

        /// <summary>
        /// Stores the target and sets _firingVector to the unit vector from the enemy's current
        /// position toward it; each AI branch calls this before steering or firing.
        /// </summary>
        public override void SetPlayerVector(Vector2 PlayerPosition) {
            _playerPosition = PlayerPosition;
            _firingVector = PlayerPosition - _position;
            _firingVector.Normalize();
        }

        public override int GetLives {
            get { return 0; }
        }

        public override GlobalStructs.PowerUpType GetPowerUpType {
            get { return GlobalStructs.PowerUpType.NONE; }
        }

        public override int GetBombs {
            get { return 0; }
        }

        public override GlobalStructs.BulletType GetBulletType {
            get {
                return GlobalStructs.BulletType.NORMAL;
            }
        }

        /// <summary>
        /// Always 1, the length of the hit box array.
        /// </summary>
        public override int GetBoxes {
            get {
                return _collisionBoxes.Count();
            }
        }

        /// <summary>
        /// Returns the current rectangle of the hit box with this index.
        /// </summary>
        public override Rectangle GetRect(int id) {
            return _collisionBoxes[id].GetRect();
        }

        /// <summary>
        /// Caches the indexed hit box, or an empty rectangle when the id is past the end of the
        /// array.
        /// </summary>
        public override void SetRect(int id) {
            if (id < (_collisionBoxes.Count())) {
                _collRect = _collisionBoxes[id].GetRect();
            } else {
                _collRect = new Rectangle(0, 0, 0, 0);
            }
        }

        public override Rectangle GetBoundingBox {
            get {
                return _boundingBox.GetRect();
            }
        }

        /// <summary>
        /// Region computed at the start of the last Update, before that frame's movement.
        /// </summary>
        public override int GetMapSquare() {
            return _mapSquare;
        }

        /// <summary>
        /// Converts an angle into the corresponding vector
        /// </summary>
        public Vector2 AngleToVector(float angle) {
            // Inverse of VectorToAngle for unit vectors; π/2 gives (0, 1).
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// Maps a spawn slot to a start angle: 0 is 7π/4, 1 is 0, 2 is π/4, 3 is 3π/2, 4 is π/2, 5
        /// is 5π/4, 6 is π and 7 is 3π/4.
        /// </summary>
        void SetAngleOffset(int location) {
            switch (location) {
                case 0:
                    _startPoint = (7 * (float)Math.PI / 4);
                    break;
                case 1:
                    _startPoint = (0);
                    break;
                case 2:
                    _startPoint = ((float)Math.PI / 4);
                    break;
                case 3:
                    _startPoint = (3 * (float)Math.PI / 2);
                    break;
                case 4:
                    _startPoint = ((float)Math.PI / 2);
                    break;
                case 5:
                    _startPoint = (5 * (float)Math.PI / 4);
                    break;
                case 6:
                    _startPoint = ((float)Math.PI);
                    break;
                case 7:
                    _startPoint = (3 * (float)Math.PI / 4);
                    break;
            }
        }
    }
}
