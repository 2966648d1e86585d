/*
 * Holds one shared registry of sprites and fonts and draws them through a single SpriteBatch. The
 * static initializer builds the only instance, and its constructor publishes it through Instance.
 * Any further construction throws. A SpriteBatch must be supplied with setSpriteBatch before any
 * draw call, and draw calls must run between that batch's Begin and End. Sprites are looked up by
 * their numeric id; fonts are looked up by the order in which they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GFX
{
    class Gfx
    {
        /// <summary>
        /// Initialising this field runs the constructor, which is what sets Instance before any
        /// caller can reach it.
        /// </summary>
        private static Gfx instance = new Gfx();

        private List<Sprite> spriteList = new List<Sprite>();
        private List<SpriteFont> _fontList = new List<SpriteFont>();

        private SpriteBatch _spriteBatch;
        private GraphicsDevice _graphicsDevice;
        private Texture2D _collisionTexture;

        public static Gfx Instance { get; private set; }

        public Gfx()
        {
            // Instance is already set once the static field has been constructed, so any later new
            // Gfx() throws.
            if (Instance != null)
            {
                throw new Exception("Cannot make second instance of class");
            }

            Instance = this;
        }


        public void setSpriteBatch(SpriteBatch spriteBatch) 
        {
            _spriteBatch = spriteBatch;
        }

        public void createSprite(Texture2D textureImage, int gfxId, Point frameSize, Point sheetSize)
        {
            spriteList.Add(new Sprite(textureImage, gfxId, frameSize, sheetSize));
        }

        public void setCollisionTexture(Texture2D texture)
        {
            _collisionTexture = texture;
        }

        /// <summary>
        /// Scans the list in order and draws with the first sprite whose id matches; an id with no
        /// sprite draws nothing. The overloads below search the same way and differ only in the
        /// extra angle, pivot and size passed on to Sprite.Draw.
        /// </summary>
        public void drawSprite(int gfxId, Vector2 position, Point currentFrame) 
        {
            foreach (Sprite gfx in spriteList) 
            {
                if (gfx.getGfxId() == gfxId) 
                {
                    gfx.Draw(_spriteBatch, position, currentFrame);
                    break;
                }
            }
        }

        public void drawSprite(int gfxId, Vector2 position, Point currentFrame, float angle)
        {
            foreach (Sprite gfx in spriteList)
            {
                if (gfx.getGfxId() == gfxId)
                {
                    gfx.Draw(_spriteBatch, position, currentFrame, angle);
                    break;
                }
            }
        }

        public void drawSprite(int gfxId, Vector2 position, Point currentFrame, float angle, Vector2 pivot)
        {
            foreach (Sprite gfx in spriteList)
            {
                if (gfx.getGfxId() == gfxId)
                {
                    gfx.Draw(_spriteBatch, position, currentFrame, angle, pivot);
                    break;
                }
            }
        }

        public void drawSprite(int gfxId, Vector2 position, Point currentFrame, float angle,
                                Vector2 pivot, float size)
        {
            foreach (Sprite gfx in spriteList)
            {
                if (gfx.getGfxId() == gfxId)
                {
                    gfx.Draw(_spriteBatch, position, currentFrame, angle, pivot, size);
                    break;
                }
            }
        }

        public void createFont(SpriteFont font)
        {
            _fontList.Add(font);

            // The first font added gets a spacing of -20 and every later one gets -6, so the order
            // of createFont calls decides which font is tightened most.
            if (_fontList.Count() == 1)
            {
                _fontList[_fontList.Count() - 1].Spacing = -20f;
            }
            else
            {
                _fontList[_fontList.Count() - 1].Spacing = -6f;
            }
        }

        /// <summary>
        /// font is the zero-based position in the order of createFont calls; an index past the end
        /// throws.
        /// </summary>
        public void DrawString(string text, Vector2 position, int font, Color colour)
        {
            _spriteBatch.DrawString(_fontList[font], text, position, colour);
        }

        /// <summary>
        /// Treats file as the sprite id and (x, y) as the frame within that sprite's sheet.
        /// </summary>
        public void DrawTile(Vector2 position, int file, int x, int y)
        {
            drawSprite(file, position, new Point(x, y));
        }

        /// <summary>
        /// Stretches the collision texture over the rectangle with a red tint.
        /// </summary>
        public void DrawRectangle(Rectangle rectangle)
        {
            _spriteBatch.Draw(_collisionTexture, rectangle, Color.Red);
        }
        
    }
}
