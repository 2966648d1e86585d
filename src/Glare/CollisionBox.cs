/*
 * Keeps one rectangle that follows an owner's position at a fixed offset, plus an active flag that
 * CreateBox sets and DeleteBox clears; Update and GetRect ignore that flag.
 */
using Microsoft.Xna.Framework;

namespace Glare
{
    class CollisionBox
    {
        bool _active;
        Vector2 _position;
        Rectangle _rect;
        int _offX;
        int _offY;

        public CollisionBox()
        {
        }

        /// <summary>
        /// Parameters run offY before offX; width and height are kept, and X and Y are replaced on
        /// the next Update.
        /// </summary>
        public void CreateBox(Rectangle rectangle, int offY, int offX)
        {
            this._active = true;
            this._offX = offX;
            this._offY = offY;
            this._rect = rectangle;
            this._position = new Vector2(0, 0);
        }

        public void DeleteBox()
        {
            this._active = false;
        }

        public void Update(Vector2 position)
        {
            _position = position;
            // e.g. position (100.7, 50) with offsets -5 gives origin (95, 45); the float is
            // truncated before the offset is added.
            _rect.X = (int)_position.X + _offX;
            _rect.Y = (int)_position.Y + _offY;
        }

        public Rectangle GetRect()
        {
            return _rect;
        }

        public bool GetActive()
        {
            return _active;
        }
        
        
    }
}
