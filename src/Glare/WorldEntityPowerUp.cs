/*
 * A collectible power-up entity. SpawnPowerUp places it with a 64 by 64 collision box, a lifespan
 * from Settings.POWERUPLIFESPAN and a sprite chosen by its type. Update then removes it once the
 * player has touched it or once its time runs out. Collide lowers health only for the player
 * entity, and Kill reports the power-up's type to World through PowerUpExpired, whether it was
 * collected or timed out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Glare
{
    class WorldEntityPowerUp : WorldEntity
    {
        private int _worldId;
        private int _gfxId;
        private int _health;
        private Vector2 _position;
        private bool _alive;
        private GlobalStructs.Side _side;
        private CollisionBox _collisionBox = new CollisionBox();
        private CollisionBox _boundingBox = new CollisionBox();
        private GlobalStructs.PowerUpType _powerUpType;
        private int _dieWhen;
        private int _mapSquare;



        /// <summary>
        /// Only worldId is kept from the parameters. The entity starts not alive, at (0, 0), with
        /// sprite 0 and a 20 by 20 bounding box, and stays that way until SpawnPowerUp sets it up.
        /// </summary>
        public WorldEntityPowerUp(int worldId, int gfxId, int health, int side, int lives, int movementSpeed, int width, int height)
        {
            _worldId = worldId;
            _alive = false;
            _position = new Vector2(0.0f, 0.0f);
            _gfxId =0;
            _side = GlobalStructs.Side.POWERUP;
            _collisionBox = new CollisionBox();
            _boundingBox.CreateBox(new Rectangle((int)_position.X, (int)_position.Y, 20, 20), 0, 0);
        }


        /// <summary>
        /// Health of 0 or less means the player collected it. Kill runs and the rest of the update,
        /// including base.Update, is skipped.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (_health <= 0)
            {
                Kill(gameTime);
                return;
            }

            // The map square is row times MAPREGIONS plus column, so a position two regions down
            // and three across gives 2 * MAPREGIONS + 3. The int casts truncate toward zero.
            int mapRow = (int)(_position.Y / Settings.MAPREGIONSIZE);
            int  mapCol = (int)(_position.X / Settings.MAPREGIONSIZE);
            _mapSquare = (mapRow * Settings.MAPREGIONS) + mapCol;

            // The timeout compares against total game time in milliseconds. Unlike the health
            // branch, this one does not return, so the boxes and base.Update still run in the
            // frame Kill is called.
            if (_dieWhen <= gameTime.TotalGameTime.TotalMilliseconds)
            {
                Kill(gameTime);
            }

            // Both boxes follow the current position each update, so collision tests see where the
            // power-up is now.
            _collisionBox.Update(_position);
            _boundingBox.Update(_position);

            base.Update(gameTime);
        }


        public override void Draw()
        {
            // Subtracting the world view turns the world position into a screen position.
            Vector2 drawPos = _position - World.Instance.GetWorldView();
            GFX.Gfx.Instance.drawSprite(_gfxId, drawPos, new Point(0, 0), 0.0f, new Vector2(32.0f, 32.0f));
            base.Draw();
        }


        public override bool Alive { get { return _alive; } }


        public override void SetPosition(Vector2 position)
        {
            _position = position;
        }

        
        public override Vector2 GetPosition { get { return _position; } }


        public override int GfxId { get { return _gfxId; } }


        public override GlobalStructs.Side GetSide { get { return _side; } }


        /// <summary>
        /// Called both on pickup and on timeout, so PowerUpExpired receives the type as an int
        /// either way. Only the collision box is deleted; the bounding box is kept.
        /// </summary>
        public override void Kill(GameTime gameTime)
        {
            _alive = false;
            World.Instance.PowerUpExpired((int)_powerUpType);
            _collisionBox.DeleteBox();
            base.Kill(gameTime);
        }
		

        public override void ControllerInput(GlobalStructs.ControllerButtons button, float x, float y)
        {

        }


        public override void Spawn(Vector2 position, GlobalStructs.Side side, int health, GlobalStructs.AIType aiType, int direction)
        {
         	 base.Spawn(position, side, health, aiType, 0);
        }


        /// <summary>
        /// Sets _dieWhen to the current game time in milliseconds plus the lifespan setting. Health
        /// 1 means a single touch from the player is enough to collect it.
        /// </summary>
        public override void SpawnPowerUp(Vector2 position, GlobalStructs.PowerUpType powerUpType, GameTime gameTime)
        {
            _collisionBox.CreateBox(new Rectangle((int)position.X, (int)position.Y, 64, 64), 0, 0);

            _dieWhen = (int)gameTime.TotalGameTime.TotalMilliseconds + Settings.POWERUPLIFESPAN;
            _health = 1;
            _alive = true;
            _position = position;
            _side = GlobalStructs.Side.POWERUP;
            _powerUpType = powerUpType;
            
            switch (powerUpType)
            {
                case GlobalStructs.PowerUpType.HEALTH:
                    _gfxId = 13;
                    break;
                case GlobalStructs.PowerUpType.LIFE:
                    _gfxId = 14;
                    break;
                case GlobalStructs.PowerUpType.WEAPON:
                    // Weapon power-ups show the sprite for World's current weapon type. A type not
                    // listed here, such as NORMAL, leaves _gfxId at its previous value.
                    switch (World.Instance.GetCurrentWeaponType())
                    {
                        case GlobalStructs.BulletType.HOMING:
                            _gfxId = 49;
                            break;
                        case GlobalStructs.BulletType.RAPID_FIRE:
                            _gfxId = 50;
                            break;
                        case GlobalStructs.BulletType.TRI_FIRE:
                            _gfxId = 16;
                            break;
                    }
                    break;
                case GlobalStructs.PowerUpType.BOMB:
                    _gfxId = 17;
                    break;
                case GlobalStructs.PowerUpType.SPEED:
                    _gfxId = 18;
                    break;
            }

            base.SpawnPowerUp(position, powerUpType, gameTime);
        }


        public override void FireBullet(Microsoft.Xna.Framework.Vector2 position, Microsoft.Xna.Framework.Vector2 firingVector, GlobalStructs.Side side, GlobalStructs.BulletType bulletType)
        {
            base.FireBullet(position, firingVector, side, bulletType);
        }


        /// <summary>
        /// Only contact with a friendly entity whose id is Settings.PLAYERENTITYID counts; every
        /// other collision leaves health unchanged.
        /// </summary>
        public override void Collide(GlobalStructs.Side collidedWith, int worldId)
        {
            if (collidedWith == GlobalStructs.Side.FRIENDLY)
            {
                if (worldId == Settings.PLAYERENTITYID)
                {
                    _health -= 1;
                }
            }   
		}


        public override int GetWorldId { get { return _worldId; } }


        /// <summary>
        /// Health and lives are reported as 0 regardless of _health.
        /// </summary>
        public override int GetHealth { get { return 0; } }


        public override int GetLives { get { return 0; } }


        public override GlobalStructs.PowerUpType GetPowerUpType { get { return _powerUpType; } }


        public override int GetBombs { get { return 0; } }


        public override GlobalStructs.BulletType GetBulletType { get { return GlobalStructs.BulletType.NORMAL; } }


        /// <summary>
        /// There is one collision box. GetRect returns it for any id, and SetRect does nothing.
        /// </summary>
        public override int GetBoxes { get { return 1; } }


        public override Rectangle GetRect(int id)
        {
            return _collisionBox.GetRect();
        }


        public override void SetRect(int id)
        {
            return;
        }


        public override Rectangle GetBoundingBox { get { return _boundingBox.GetRect(); } }


        public override int GetMapSquare()
        {
            return _mapSquare;
        }

    }
}
