/*
 * Draws one frame from a texture laid out as a grid of equal-sized frames, through an XNA
 * SpriteBatch. Every Draw overload picks the frame by column and row from currentFrame. The
 * overloads differ only in rotation, origin and scale, and all use a white tint, no flip and layer
 * depth 0. The SpriteBatch must already be between Begin and End when Draw is called.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GFX
{
    class Sprite
    {          
     

        int _gfxId;
        Texture2D _textureImage;
        /// <summary>
        /// Width and height in pixels of one frame, used as the grid step when cutting a frame out
        /// of the texture.
        /// </summary>
        protected Point _frameSize;

        Point _sheetSize;

        public Sprite(Texture2D textureImage, int gfxId, Point frameSize, Point sheetSize)
        {
            
            this._gfxId = gfxId;
            this._textureImage = textureImage;

            

            this._frameSize = frameSize;
            this._sheetSize = sheetSize;

        }


        public void Draw(SpriteBatch spriteBatch, Vector2 position, Point currentFrame)
        {
            // The source rectangle starts at column times frame width and row times frame height;
            // with a 16x16 frame, currentFrame (2,1) selects x 32 to 47 and y 16 to 31.
            spriteBatch.Draw(_textureImage, position,
                new Rectangle(currentFrame.X * _frameSize.X, currentFrame.Y * _frameSize.Y,
                _frameSize.X, _frameSize.Y), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, Point currentFrame, float angle)
        {
            // Rotates by angle in radians about a fixed origin of (6, 8), given in source pixels
            // from the frame's top-left corner.
            spriteBatch.Draw(_textureImage, position,
                new Rectangle(currentFrame.X * _frameSize.X, currentFrame.Y * _frameSize.Y,
                _frameSize.X, _frameSize.Y), Color.White, angle, new Vector2(6, 8), 1f, SpriteEffects.None, 0f);
        }


        public void Draw(SpriteBatch spriteBatch, Vector2 position, Point currentFrame, float angle, Vector2 pivot)
        {
            spriteBatch.Draw(_textureImage, position,
                new Rectangle(currentFrame.X * _frameSize.X, currentFrame.Y * _frameSize.Y,
                _frameSize.X, _frameSize.Y), Color.White, angle, pivot, 1f, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// size is a uniform scale factor applied around pivot; 1f draws the frame at its pixel
        /// size.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, Point currentFrame, float angle, Vector2 pivot, float size)
        {
            spriteBatch.Draw(_textureImage, position,
                new Rectangle(currentFrame.X * _frameSize.X, currentFrame.Y * _frameSize.Y,
                _frameSize.X, _frameSize.Y), Color.White, angle, pivot, size, SpriteEffects.None, 0f);
        }

        public int getGfxId()
        {
            return _gfxId;
        }
    }

}
