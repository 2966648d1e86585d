using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Glare
{
    /// <summary>
    /// Abstract baseclass that all entities extend.
    /// 
    /// This class holds all methods that theoretically should be avaliable for any object in the world. 
    /// If there are methods in this class that dont apply to a specific world entity, they will ignore any calls.
    /// </summary>
    abstract class WorldEntity
    {
        //Getters
        public abstract Boolean Alive { get; }
        /// <summary>
        /// Every getter is abstract, so each entity must answer all of them, even ones that mean
        /// nothing for it. The methods below are instead virtual no-ops, so callers can send any
        /// call to any entity and those that don't use it ignore it.
        /// </summary>
        public abstract int GetWorldId { get; }
        public abstract Vector2 GetPosition { get; }
        public abstract int GfxId { get; }
        public abstract GlobalStructs.Side GetSide { get; }
        public abstract int GetHealth { get; }
        public abstract int GetLives { get; }
        public abstract int GetBombs { get; }
        public abstract GlobalStructs.PowerUpType GetPowerUpType { get; }
        public abstract GlobalStructs.BulletType GetBulletType { get; }
        public abstract int GetBoxes { get; }
        /// <summary>
        /// Distinct from GetRect: this is one rectangle covering the whole entity, while GetRect
        /// reads one of GetBoxes individual boxes.
        /// </summary>
        public abstract Rectangle GetBoundingBox { get; }

        /// <summary> Constructor. Does not do anything at the moment</summary>
        public WorldEntity()
        {

        }

        /// <summary> Updates the entity.</summary>
        /// <param name="gameTime"> The current time.</param>
        public virtual void Update(GameTime gameTime)
        {

        }

        /// <summary> Draws the entity.</summary>
        public virtual void Draw()
        {

        }

        /// <summary> Sets the position of the entity.</summary>
        /// <param name="position"> The 2D vector of the entity.</param>
        public virtual void SetPosition(Vector2 position)
        {

        }

        /// <summary> Sets a collisionId with an index.</summary>
        /// <param name="collisionId"> The collision id of the Entity.</param>
        public virtual void SetCollisionId(int collisionId)
        {

        }

        /// <summary> Kills the entity.</summary>
        /// <param name="gameTime"> The current games time</param>
        public virtual void Kill(GameTime gameTime)
        {

        }

        /// <summary> Sends input the the entity</summary>
        /// <param name="messageDetail"> The button pressed on the controller.</param>
        /// <param name="x"> The x axis value.</param>
        /// <param name="y"> The y axis value.</param>
        public virtual void ControllerInput(GlobalStructs.ControllerButtons messageDetail, float x, float y)
        {

        }

        /// <summary>
        /// Spawns a worldEntity.  
        /// Entities must be spawned in the following priority (From what i can see): Player1, Enemies, NPCs,  Bullets.
        /// Pay attention to this or you may experience problems using the index systems.
        /// </summary>
        /// <param name="position">The position where the entity is spawned.</param>
        /// <param name="side">The side of the entity.</param>
        /// <param name="health">The health of the entity</param>
        /// <param name="aiType">The AIType of the entity (if an enemy).</param>
        /// <param name="direction"> The direction the entity is facing (if an enemy).</param>
        public virtual void Spawn(Vector2 position, GlobalStructs.Side side, int health = 0, GlobalStructs.AIType aiType = GlobalStructs.AIType.FOLLOW, int direction = 0)
        {

        }

        /// <summary>
        /// Spawns an NPC that yields a power up when destroyed.
        /// </summary>
        public virtual void SpawnPowerUp(Vector2 position, GlobalStructs.PowerUpType powerUpType, GameTime gameTime)
        {

        }

        /// <summary>
        /// Fires a bullet
        /// </summary>
        /// <param name="position"> The position to place the bullet on.</param>
        /// <param name="firingVector">The direction in which to fire the bullet.</param>
        /// <param name="bulletType"> The type of bullet.</param>
        public virtual void FireBullet(Vector2 position, Vector2 firingVector, GlobalStructs.Side side, GlobalStructs.BulletType bulletType)
        {

        }

        /// <summary>
        /// Creates an entity for every tile in the map that is not blank.
        /// This is to give the entity a position and to allow for collisions
        /// </summary>
        public virtual void CreateCollisionTile(float posX, float posY, int type)
        {

        }

        /// <summary>
        /// Called when the player overlaps with an entity.
        /// </summary>
        /// <param name="collidedWith"> The side of the entity that the player has collided with.</param>
        public virtual void Collide(GlobalStructs.Side collidedWith, int worldId)
        {

        }


        /// <summary>
        /// Sets where the player is so that the enemies can follow it.
        /// </summary>
        /// <param name="PlayerPosition"> The position of the player.</param>
        public virtual void SetPlayerVector(Vector2 PlayerPosition)
        {
        }

        /// <summary>
        /// Is called when an entity collects a powerup.
        /// Updates the entity to reflect whatever power up it has just collected
        ///
        /// </summary>
        /// <param name="powerUpType"> The power up that was just collected.</param>
        public virtual void CollectPowerUp(GlobalStructs.PowerUpType powerUpType)
        {

        }

        /// <summary>
        /// Advances the wave.
        /// Changes various values for the player and some enemies.
        /// </summary>
        public virtual void AdvanceWave()
        {

        }

        /// <summary>
        /// The default returns an empty rectangle, so an entity that does not override this gives
        /// no collision rectangle for any id.
        /// </summary>
        public virtual Rectangle GetRect(int id)
        {
            return new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// The default puts every entity that does not override this in map square 0. Code that
        /// groups entities by square will place all of them together there.
        /// </summary>
        public virtual int GetMapSquare()
        {
            return 0;
        }

        /// <summary>
        /// No-op by default. Only subclasses that keep a current collision rectangle give this a
        /// meaning.
        /// </summary>
        public virtual void SetRect(int id)
        {

        }
    }
}
