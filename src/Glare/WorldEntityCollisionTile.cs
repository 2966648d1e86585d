/*
 * Represents a fixed wall for collision tests, shaped as either a 2000 by 32 or a 32 by 2000
 * rectangle. It is created dead; CreateCollisionTile places it, sizes both of its boxes and marks
 * it alive. Each Update recomputes which map region holds its position and passes that position to
 * both boxes. It always reports one collision box, and its health, lives, bombs and other stats
 * are fixed values.
 */
using GFX;
using Microsoft.Xna.Framework;

namespace Glare
{
    class WorldEntityCollisionTile : WorldEntity
    {
        private int _worldId;
        private int _gfxId;
        /// <summary>
        /// Stays -1 until SetCollisionId assigns one.
        /// </summary>
        private int _collisionId = -1;
        private Vector2 _position;
        private Vector2 _nextPosition;
        
        private CollisionBox _collisionBox = new CollisionBox();
        private CollisionBox _boundingBox = new CollisionBox();

        private bool _alive;
        private GlobalStructs.Side _side;
        /// <summary>
        /// Region index from the latest Update, computed as row * MAPREGIONS + column and returned
        /// by GetMapSquare.
        /// </summary>
        private int _mapSquare;

        public WorldEntityCollisionTile(int worldId, int gfxId, int health, int side,
                            int lives, int movementSpeed, int width, int height)
        {
            _worldId = worldId;
            _alive = false;
            _position = new Vector2(0, 0);
            _gfxId = 0;
            _side = GlobalStructs.Side.WORLD;
            
            // Until CreateCollisionTile runs, the bounding box is a 70 by 70 square at the origin,
            // and the collision box is left as constructed.
            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 70, 70), 0, 0);
        }

        public override void Update(GameTime gameTime)
        {
            // Integer division by the region size picks the row and column. For position (800,
            // 400) with size 392, the row is 1 and the column is 2, so the square is 1 * 5 + 2 =
            // 7. The cast truncates toward zero, so small negative coordinates also land in row or
            // column 0.
            int mapRow = (int)(_position.Y / Settings.MAPREGIONSIZE);

            int mapCol = (int)(_position.X / Settings.MAPREGIONSIZE);

            _mapSquare = (mapRow * Settings.MAPREGIONS) + mapCol;

            _collisionBox.Update(_position);
            _boundingBox.Update(_position);

            base.Update(gameTime);
        }

        public override void Draw()
        {
            base.Draw();
        }

        public override bool Alive
        {
            get { return _alive; }
        }

        public override void SetPosition(Vector2 position)
        {
            _position = position;
        }

        public override void SetCollisionId(int collisionId)
        {
            _collisionId = collisionId;
        }

        public override Vector2 GetPosition
        {
            get { return _position; }
        }

        public override int GfxId
        {
            get { return _gfxId; }
        }

        public override GlobalStructs.Side GetSide
        {
            get { return _side; }
        }

        public override void Kill(GameTime gameTime)
        {
            _alive = false;
            base.Kill(gameTime);
        }

        private static float WrapAngle(float radians)
        {
            // Brings an angle into the range -π to π by adding or removing whole turns; for
            // example, 4 radians becomes 4 - 2π, about -2.28.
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

        private void SetNextPosition(float xPos, float yPos) 
        {
            // The y input is negated before being added to the running offset, and then each axis
            // is clamped to the range -1 to 1.
            Vector2 nextPosition = new Vector2(xPos, -yPos);
            _nextPosition += nextPosition;

            const float MaxVerticalSpeed = 1f;
            const float MaxHorizontalSpeed = 1f;

            // cap the speed
            if (_nextPosition.X > MaxHorizontalSpeed)
            {
                _nextPosition.X = MaxHorizontalSpeed;
            }
            if (_nextPosition.X < -MaxHorizontalSpeed) 
            {
                _nextPosition.X = -MaxHorizontalSpeed;
            }
            if (_nextPosition.Y > MaxVerticalSpeed)
            {
                _nextPosition.Y = MaxVerticalSpeed;
            }
            if (_nextPosition.Y < -MaxVerticalSpeed) 
            {
                _nextPosition.Y = -MaxVerticalSpeed;
            }


        }
        public override void Spawn(Vector2 position, GlobalStructs.Side side,
                                int health, GlobalStructs.AIType aiType, int direction)
        {
            base.Spawn(position, side, health, aiType, direction);
        }

        public override void FireBullet(Vector2 position, Vector2 firingVector, GlobalStructs.Side side,
                                GlobalStructs.BulletType bulletType)
        {
            base.FireBullet(position, firingVector, side, bulletType);
        }

        public override void CreateCollisionTile(float posX, float posY, int type)
        {
            // The position is stored here, but the boxes are built from posX and posY directly;
            // the cast to int drops any fractions.
            _alive = true;
            _position = new Vector2(posX, posY);

            // Type 1 gives a horizontal 2000 by 32 bar; any other value gives a vertical 32 by
            // 2000 bar.
            if (type == 1)
            {
                _collisionBox.CreateBox(new Rectangle((int)posX, (int)posY, 2000, 32), 0, 0);
                _boundingBox.CreateBox(new Rectangle((int)posX, (int)posY, 2000, 32), 0, 0);
            }
            else
            {
                _collisionBox.CreateBox(new Rectangle((int)posX, (int)posY, 32, 2000), 0, 0);
                _boundingBox.CreateBox(new Rectangle((int)posX, (int)posY, 32, 2000), 0, 0);
            }
        }

        public override void Collide(GlobalStructs.Side collidedWith, int worldId)
        {
        }
        
        public override int GetWorldId
        {
            get { return _worldId; }
        }

        public override int GetHealth
        {
            get { return 0; }
        }

        public override int GetLives
        {
            get { return 0; }
        }

        public override GlobalStructs.PowerUpType GetPowerUpType
        {
            get { return GlobalStructs.PowerUpType.NONE; }
        }

        public override int GetBombs
        {
            get { return 0; }
        }

        public override GlobalStructs.BulletType GetBulletType
        {
            get { return GlobalStructs.BulletType.NORMAL; }
        }

        /// <summary>
        /// Always one box, so GetRect ignores its id and returns the collision box.
        /// </summary>
        public override int GetBoxes
        {
            get { return 1; }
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
