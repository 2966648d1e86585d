using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Linq;
using GFX;

namespace Glare
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        int numOfFrames;
        int FPS = 0;
        int AvgFPS = 60;


        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Ensure the 720P output
            graphics.PreferredBackBufferWidth = 1280;
            // ApplyChanges makes the 1280x720 back buffer take effect before base.Initialize,
            // which goes on to call LoadContent.
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();
            
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Gfx.Instance exists from Gfx's static initializer. Sharing this batch puts every Gfx
            // draw inside the Begin/End pair in Draw.
            Gfx.Instance.setSpriteBatch(spriteBatch);

            XDocument document;

            // Read from disk relative to the working directory, not through the content pipeline.
            // Every child of Images needs path, id, framex, framey, sheetx and sheety, and a
            // missing numeric attribute makes the int cast throw.
            document = XDocument.Load("Content/images.xml");

            foreach (XElement element in document.Element("Images").Elements())
            {
                Gfx.Instance.createSprite(Content.Load<Texture2D>((string)element.Attribute("path")),
                                (int)element.Attribute("id"),
                                new Point((int)element.Attribute("framex"), (int)element.Attribute("framey")),
                                new Point((int)element.Attribute("sheetx"), (int)element.Attribute("sheety")));
            }

            Gfx.Instance.setCollisionTexture(Content.Load<Texture2D>("collision"));

            // This order fixes the DrawString font index: 0 is Blue-80 through 4 Blue-10, then 5
            // Red-30 to 7 Red-10. Only index 0 gets the -20 spacing.
            Gfx.Instance.createFont(Content.Load<SpriteFont>("Fonts/Orbitron-Blue-80"));
            Gfx.Instance.createFont(Content.Load<SpriteFont>("Fonts/Orbitron-Blue-50"));
            Gfx.Instance.createFont(Content.Load<SpriteFont>("Fonts/Orbitron-Blue-30"));
            Gfx.Instance.createFont(Content.Load<SpriteFont>("Fonts/Orbitron-Blue-20"));
            Gfx.Instance.createFont(Content.Load<SpriteFont>("Fonts/Orbitron-Blue-10"));
            Gfx.Instance.createFont(Content.Load<SpriteFont>("Fonts/Orbitron-Red-30"));
            Gfx.Instance.createFont(Content.Load<SpriteFont>("Fonts/Orbitron-Red-20"));
            Gfx.Instance.createFont(Content.Load<SpriteFont>("Fonts/Orbitron-Red-10"));

            // The engine is created first because both banks are bound to it.
            AudioEngine audioEngine = new AudioEngine("Content/Audio/Audio.xgs");
            WaveBank waveBank = new WaveBank(audioEngine, "Content/Audio/BGM.xwb");
            SoundBank soundBank = new SoundBank(audioEngine, "Content/Audio/BGM SB.xsb");

            World.Instance.InitialiseAudio(audioEngine, waveBank, soundBank);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Exit does not return here, so the rest of this update still runs.
            if (World.Instance.GetExit() == true)
            {
                Exit();
            }

            // True on the first update at or after each whole second, e.g. total 2005 ms with 16.7
            // ms elapsed. AvgFPS halves the weight of older seconds: 60 and 50 give 55, truncated.
            if (gameTime.TotalGameTime.TotalMilliseconds % 1000 < gameTime.ElapsedGameTime.TotalMilliseconds)
            {
                FPS = numOfFrames;
                AvgFPS = (AvgFPS + FPS) / 2;
                numOfFrames = 0;
            }

            World.Instance.Update(gameTime);

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // Deferred keeps call order, so later draws cover earlier ones. The nulls take the
            // default sampler, depth and rasterizer states.
            spriteBatch.Begin(SpriteSortMode.Deferred,
                                BlendState.AlphaBlend,
                                null,
                                null,
                                null);
                        
            World.Instance.Draw(gameTime);

            // Counts draws, so FPS is frames drawn per second, not updates.
            numOfFrames++;

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
