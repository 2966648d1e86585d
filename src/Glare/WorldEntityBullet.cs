/*
 * Implements a projectile as a reusable world entity that stays dead until FireBullet arms it with
 * a position, direction, side and bullet type. Each live Update records its map region, lets a
 * homing bullet steer toward a nearby entity of the opposing side, moves it a fixed distance along
 * its direction, and kills it once it strays too far from where it was fired. It owns two 10 by 10
 * boxes centred on its position: a collision box made for each shot and deleted on Kill, and a
 * bounding box made once in the constructor. Collide decides death by bullet type, and bombs
 * survive every collision except with the world.
 */
using Microsoft.Xna.Framework;
using GFX;
using Microsoft.Xna.Framework.Input;
using System;

namespace Glare
{
    class WorldEntityBullet : WorldEntity
    {
        #region Initialisation

        private int _worldId;

        private int _gfxId;
        private Vector2 _position;
        /// <summary>
        /// A direction, not a position: a unit vector after FireBullet or homing, added to
        /// _position at 10 or 15 units per Update.
        /// </summary>
        private Vector2 _nextPosition;
        /// <summary>
        /// Where the current shot began; both range limits are measured from it.
        /// </summary>
        private Vector2 _startingPosition;
        private int _frame;
        private bool _alive;
        private GlobalStructs.Side _side;
        private GlobalStructs.BulletType _bulletType;
        private CollisionBox _collisionBox = new CollisionBox();
        private CollisionBox _boundingBox = new CollisionBox();
        /// <summary>
        /// Index of the map region holding the bullet, refreshed on each live Update and returned
        /// by GetMapSquare.
        /// </summary>
        private int _mapSquare;

        /// <summary>
        /// Only worldId is stored from the arguments; the bullet starts dead at the origin with
        /// sprite id 4, and its bounding box is made here, once.
        /// </summary>
        public WorldEntityBullet(int worldId, int gfxId, int health, int side, int lives, int movementSpeed, int width, int height)
        {
            _worldId = worldId;
            _alive = false;
            _position = new Vector2(0, 0);

            _gfxId = 4;

            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 10, 10), -5, -5);
        }

        public override void Update(GameTime gameTime)
        {
            if (_alive)
            {
                //Get Map Squares             
                int mapRow = (int)(_position.Y/Settings.MAPREGIONSIZE); 
                // Regions are numbered row by row; e.g. with a region size of 100 and 10 regions
                // per row, (250, 130) gives row 1, column 2, square 12.
                int mapCol = (int)(_position.X/Settings.MAPREGIONSIZE);
                _mapSquare = mapRow*Settings.MAPREGIONS + mapCol;

                if (_bulletType == GlobalStructs.BulletType.HOMING)
                {
                    //Search for entity to follow
                    Vector2 followPosition = new Vector2(0, 0);
                    // Homing seeks the other side: enemy bullets look for FRIENDLY entities, all
                    // others for ENEMY ones.
                    if (_side == GlobalStructs.Side.ENEMY)
                    {
                        followPosition = World.Instance.SearchForEntity(GlobalStructs.Side.FRIENDLY, _position);
                        Vector2 difference = followPosition - _position;   
                        float distance = difference.Length();
                        // Only a target within 200 units steers the bullet; beyond that it keeps
                        // its last direction and flies straight.
                        if (distance <= 200)
                        {
                            _nextPosition = followPosition - _position;
                            _nextPosition.Normalize();
                        }
                    }
                    else 
                    {
                        followPosition = World.Instance.SearchForEntity(GlobalStructs.Side.ENEMY, _position);
                        Vector2 difference = followPosition - _position;
                        float distance = difference.Length();
                        if (distance <= 200)
                        {
                            _nextPosition = followPosition - _position;
                            _nextPosition.Normalize();
                        }
                    }                   
                }

                // A zero direction leaves the bullet in place; otherwise it moves a fixed step per
                // Update, not scaled by elapsed time.
                if (_nextPosition.X != 0 || _nextPosition.Y != 0)
                {
                    if (_bulletType == GlobalStructs.BulletType.HOMING)
                    {
                        _position += _nextPosition * 10;
                    }
                    else
                    {
                        _position += _nextPosition*15;
                    }
                }

                // Tested after moving, so the bullet dies on the first Update that puts it over
                // 5000 units from its start.
                if (Vector2.Distance(_startingPosition, _position) > 5000)
                {
                    _alive = false;
                }

                //Bullets have a range
                if (_bulletType == GlobalStructs.BulletType.BOMB && Vector2.Distance(_startingPosition, _position) > Settings.BOMBRANGE)
                {
                    _alive = false;
                }

                // The boxes follow the new position even on the Update in which the bullet dies.
                _collisionBox.Update(_position);
                _boundingBox.Update(_position);
            }
            base.Update(gameTime);
        }

        public override void Draw()
        {
            if (_alive)
            {
                // Drawn at its world position minus the world view, using frame column _frame and
                // no rotation.
                Gfx.Instance.drawSprite(_gfxId, _position - World.Instance.GetWorldView(), new Point(_frame, 0), 0.0f);
            }

            base.Draw();
        }

        public override bool Alive
        {
            get
            { 
                return _alive; 
            }
        }

        public override void SetPosition(Vector2 position) 
        {
            _position = position; 
        }

        public override Vector2 GetPosition 
        {
            get
            { 
                return _position; 
            }
        }

        public override int GfxId
        {
            get
            { 
                return _gfxId; 
            }
        }

        public override GlobalStructs.Side GetSide
        {
            get
            {
                return _side; 
            }
        }

        public override void Kill(GameTime gameTime)
        {
            _alive = false;
            // Only the collision box is deactivated; its rectangle is left as it is and the
            // bounding box stays active.
            this._collisionBox.DeleteBox();
            base.Kill(gameTime);
        }

        /// <summary>
        /// Brings an angle into -pi to pi by adding or subtracting full turns; e.g. 4 radians
        /// becomes about -2.28.
        /// </summary>
        private static float WrapAngle(float radians)
        {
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

        public override void ControllerInput(GlobalStructs.ControllerButtons button, float x, float y)
        {


        }

        /// <summary>
        /// Adds input to the direction with y negated, then clamps each component to -1..1; e.g.
        /// (0.8, 0) plus input (0.5, 0.3) gives (1.3, -0.3), clamped to (1, -0.3).
        /// </summary>
        private void SetNextPosition(float xPos, float yPos)
        {
            Vector2 newNextPosition = new Vector2(xPos, -yPos);
            _nextPosition += newNextPosition;
            if (_nextPosition.X > 1)
            {
                _nextPosition.X = 1;
            }
            else if (_nextPosition.X < -1)
            {
                _nextPosition.X = -1;
            }

            if (_nextPosition.Y > 1)
            {
                _nextPosition.Y = 1;
            }
            else if (_nextPosition.Y < -1)
            {
                _nextPosition.Y = -1;
            }
        }
        #endregion

        //Spawning
        public override void Spawn(Vector2 position, GlobalStructs.Side side, int health, GlobalStructs.AIType aiType, int direction)
        {
            base.Spawn(position, side, health, aiType, direction);
        }

        public override void FireBullet(Vector2 position, Vector2 firingVector, GlobalStructs.Side side, GlobalStructs.BulletType bulletType)
        {
            // Making a fresh collision box for each shot reactivates a box that a previous Kill
            // deleted.
            this._collisionBox.CreateBox(new Rectangle((int)position.X, (int)position.Y, 10, 10), -5, -5);
            _alive = true;
            _position = position;
            _startingPosition = position;
            // Normalising keeps only the firing direction, so speed does not depend on the length
            // of firingVector.
            _nextPosition = Vector2.Normalize(firingVector);
            _side = side;
            _bulletType = bulletType;

            // The sprite id depends on side: 7 for enemy shots, 4 for all others.
            if (side == GlobalStructs.Side.ENEMY)
            {
                _gfxId = 7;
            }
            else
            {
                _gfxId = 4;
            }
            base.FireBullet(position, firingVector, side, bulletType);
        }

        public override void Collide(GlobalStructs.Side collidedWith, int worldId)
        {
            // Normal and homing bullets die on any collision; a bomb dies only on a WORLD
            // collision and passes through entities until its range runs out.
            switch (_bulletType)
            {
                case GlobalStructs.BulletType.NORMAL:
                    _alive = false;
                    break;
                case GlobalStructs.BulletType.HOMING:
                    _alive = false;
                    break;
                case GlobalStructs.BulletType.BOMB:
                    if (collidedWith == GlobalStructs.Side.WORLD)
                    {
                        _alive = false;
                    }
                    break;
            }
        }

        public override int GetWorldId
        {
            get
            { 
                return _worldId; 
            }
        }

        /// <summary>
        /// A bullet reports no health, lives, bombs or power-up; these getters return fixed values.
        /// </summary>
        public override int GetHealth
        {
            get
            {
                return 0;
            }
        }

        public override int GetLives
        {
            get
            {
                return 0;
            }
        }

        public override GlobalStructs.PowerUpType GetPowerUpType
        {
            get
            {
                return GlobalStructs.PowerUpType.NONE;
            }
        }

        public override int GetBombs
        {
            get
            {
                return 0;
            }
        }

        public override GlobalStructs.BulletType GetBulletType
        {
            get
            {
                return _bulletType;
            }
        }

        public override int GetBoxes
        {
            get
            {
               // A bullet has a single collision box, so GetRect ignores its id and returns that
               // box.
               return 1; 
            }
        }

        public override Rectangle GetRect(int id)
        {
         return _collisionBox.GetRect();
        }

        public override void SetRect(int id)
        {
            
        }

        public override Rectangle GetBoundingBox
        {
            get
            {
                return _boundingBox.GetRect();
            }
        }

        public override int GetMapSquare()
        {
            return _mapSquare;
        }
    }
}
