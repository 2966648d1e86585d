/*
 * Builds a fresh World with audio loaded from the game's content files and steps it in fixed 16 ms
 * frames. It gives tests button presses, a path from the title into a game, and reflection access
 * to private fields. Tests run one at a time because each TestWorld replaces World's static
 * Instance, which concurrent tests would share.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Glare.Tests
{
    /// <summary>
    /// A fresh World with the game's audio, driven frame by frame as Game1 drives it.
    /// </summary>
    class TestWorld
    {
        public World World;
        /// <summary>
        /// Game clock in ms, starting at 0 and advanced by 16 per frame.
        /// </summary>
        public double Time;
        /// <summary>
        /// The last time passed to Update; tests pass it to HandleController so input carries the
        /// current frame's time.
        /// </summary>
        public GameTime GameTime = new GameTime();

        public TestWorld()
        {
            // Clearing the static Instance first lets each test start from its own World.
            typeof(World).GetProperty("Instance").SetValue(null, null);
            World = new World();
            // The content paths are relative to the working directory.
            AudioEngine engine = new AudioEngine("Content/Audio/Audio.xgs");
            World.InitialiseAudio(engine, new WaveBank(engine, "Content/Audio/BGM.xwb"), new SoundBank(engine, "Content/Audio/BGM SB.xsb"));
        }

        public void Frame(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                // Each frame adds 16 ms, and GameTime carries total and elapsed time; the third
                // frame, for example, reports 48 ms total and 16 ms elapsed.
                Time += 16;
                GameTime = new GameTime(TimeSpan.FromMilliseconds(Time), TimeSpan.FromMilliseconds(16));
                World.Update(GameTime);
            }
        }

        /// <summary> A button held for one frame on a pad, then let go. </summary>
        public void Press(GlobalStructs.ControllerButtons button, int pad = 1)
        {
            // The frame before the press separates it from a button held on the previous frame,
            // and the frame after lets the world act on it.
            Frame();
            World.HandleController(pad, button, 0, 0, GameTime);
            Frame();
        }

        /// <summary> From the title through the menu into a game. </summary>
        public TestWorld Play()
        {
            // START claims pad 1 and opens the menu; A on the first item starts the game.
            Press(GlobalStructs.ControllerButtons.START);
            Press(GlobalStructs.ControllerButtons.A);
            return this;
        }

        public T Get<T>(object owner, string field)
        {
            // Looks the field up on the owner's runtime type, public or not; a wrong name makes
            // GetField return null and the call throw a NullReferenceException.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(owner, value);
        }

        /// <summary>
        /// Shortcuts to the World's private state; Player is the entity in slot PLAYERENTITYID.
        /// </summary>
        public GlobalStructs.WorldState State { get { return Get<GlobalStructs.WorldState>(World, "_worldState"); } }
        public Director Director { get { return Get<Director>(World, "_director"); } }
        public WorldEntity[] Entities { get { return Get<WorldEntity[]>(World, "_worldEntities"); } }
        public WorldEntity Player { get { return Entities[Settings.PLAYERENTITYID]; } }
    }
}
