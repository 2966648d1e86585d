// Stand-in for an Xbox pad, which this machine does not have. It starts the real Game1 with one
// SDL virtual game controller attached and sets its buttons, sticks and triggers from a script of
// timed lines (game time in ms): "1500 START 1", "4000 LS 0.8 0", "6000 RT 1". Sticks are -1..1
// with +y up as XNA has it, buttons and triggers 0..1. Its Rumble callback prints both motors.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace Glare
{
    class PadLauncher : Game1
    {
        [StructLayout(LayoutKind.Sequential)]
        struct VirtualJoystickDesc
        {
            public ushort version;
            public ushort type;
            public ushort naxes;
            public ushort nbuttons;
            public ushort nhats;
            public ushort vendorId;
            public ushort productId;
            public ushort padding;
            public uint buttonMask;
            public uint axisMask;
            public IntPtr name;
            public IntPtr userdata;
            public IntPtr update;
            public IntPtr setPlayerIndex;
            public IntPtr rumble;
            public IntPtr rumbleTriggers;
            public IntPtr setLed;
            public IntPtr sendEffect;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int RumbleCallback(IntPtr userdata, ushort low, ushort high);

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);
        [DllImport("libSDL2-2.0.so.0")]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        // SDL's game controller buttons and axes, in its order
        static readonly string[] Buttons = { "A", "B", "X", "Y", "BACK", "GUIDE", "START", "LSCLICK", "RSCLICK",
                                             "LB", "RB", "UP", "DOWN", "LEFT", "RIGHT" };

        static RumbleCallback _rumble = Rumble;
        IntPtr _joystick;
        Queue<string[]> _script = new Queue<string[]>();

        PadLauncher(string scriptFile)
        {
            foreach (string line in File.ReadAllLines(scriptFile))
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 3 && !words[0].StartsWith("#"))
                {
                    _script.Enqueue(words);
                }
            }

            VirtualJoystickDesc desc = new VirtualJoystickDesc();
            desc.version = 1;
            desc.type = 1;
            desc.naxes = 6;
            desc.nbuttons = (ushort)Buttons.Length;
            desc.name = Marshal.StringToHGlobalAnsi("Glare virtual pad");
            desc.rumble = Marshal.GetFunctionPointerForDelegate(_rumble);
            _joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtualEx(ref desc));
        }

        /// <summary>
        /// Unlike a real pad, nothing vibrates here: the callback only prints the two motor
        /// strengths it is given and returns 0, which SDL takes as success.
        /// </summary>
        static int Rumble(IntPtr userdata, ushort low, ushort high)
        {
            Console.WriteLine("rumble " + low + " " + high);
            return 0;
        }

        protected override void Update(GameTime gameTime)
        {
            while (_script.Count > 0 && double.Parse(_script.Peek()[0]) <= gameTime.TotalGameTime.TotalMilliseconds)
            {
                string[] words = _script.Dequeue();
                float x = float.Parse(words[2], CultureInfo.InvariantCulture);
                float y = words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : 0;
                Console.WriteLine(string.Join(" ", words));

                switch (words[1])
                {
                    case "LS":
                    case "RS":
                        int stick = words[1] == "LS" ? 0 : 2;
                        SDL_JoystickSetVirtualAxis(_joystick, stick, (short)(x * 32767));
                        SDL_JoystickSetVirtualAxis(_joystick, stick + 1, (short)(-y * 32767));
                        break;
                    case "LT":
                    case "RT":
                        // SDL reads a trigger's whole axis range as 0..1
                        SDL_JoystickSetVirtualAxis(_joystick, words[1] == "LT" ? 4 : 5, (short)(x * 65535 - 32768));
                        break;
                    default:
                        SDL_JoystickSetVirtualButton(_joystick, Array.IndexOf(Buttons, words[1]), (byte)x);
                        break;
                }
            }

            base.Update(gameTime);
        }

        static void Main(string[] args)
        {
            using (PadLauncher game = new PadLauncher(args[0]))
            {
                game.Run();
            }
        }
    }
}
