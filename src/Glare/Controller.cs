/*
 * Polls the four XNA gamepads and turns what each one reports into calls on
 * World.Instance.HandleController, and lets other code start or stop a pad's rumble. Each call to
 * GetControllerState reads a fresh snapshot for pads 1 to 4 and skips any pad that is not
 * connected. For each connected pad it reports every held button, every thumbstick pushed past a
 * 0.3 per-axis dead zone and every trigger pressed beyond 0.3. Pads are numbered 1 to 4
 * throughout, matching PlayerIndex.One to Four, and the same numbering selects the pad in
 * StartVibration and StopVibration. Construction is limited to one object, reached through
 * Instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Glare
{
    /// <summary>
    /// Holds no input state between calls; it only translates raw gamepad snapshots into
    /// HandleController calls and forwards rumble requests to GamePad.
    /// </summary>
    class Controller
    {
        /// <summary>
        /// Initializing this field at type initialization runs the constructor, and the constructor
        /// is what assigns Instance.
        /// </summary>
        private static readonly Controller instance = new Controller();
        /// <summary>
        /// Assigned only inside the constructor; once it is non-null, any further construction
        /// throws.
        /// </summary>
        public static Controller Instance { get; private set; }
        
        /// <summary>
        /// Latest snapshot for each pad. All four are overwritten at the start of every
        /// GetControllerState call and read only within that same call, so nothing carries over
        /// from one frame to the next.
        /// </summary>
        GamePadState gamepadState1;
        GamePadState gamepadState2;
        GamePadState gamepadState3;
        GamePadState gamepadState4;


        /// <summary>
        /// Enforces one instance. The first construction records itself in Instance, and any later
        /// construction throws System.Exception, so other code should use Instance rather than new.
        /// </summary>
        public Controller()
        {
            if (Instance != null)
            {
                throw new System.Exception("Cannot make second instance of class");
            }

            Instance = this;
        }


        /// <summary>
        /// Dispatches input pad by pad from 1 to 4, and within a pad in a fixed order: A, B, X, Y,
        /// the four D-pad directions, Back, Start, RB, LB, right stick, left stick, right trigger,
        /// left trigger. Input is level-based, not edge-based. A button held for ten frames
        /// produces ten A calls, and three held buttons produce three calls in the same frame.
        /// gameTime is passed through unchanged to every call.
        /// </summary>
        public void GetControllerState(GameTime gameTime)
        {
            // All four snapshots are taken before any HandleController call runs, so the input for
            // every pad comes from the same polling moment.
            gamepadState1 = GamePad.GetState(PlayerIndex.One);
            gamepadState2 = GamePad.GetState(PlayerIndex.Two);
            gamepadState3 = GamePad.GetState(PlayerIndex.Three);
            gamepadState4 = GamePad.GetState(PlayerIndex.Four);

            // A pad that is not connected produces no calls at all; its snapshot is ignored until
            // IsConnected is true again.
            if (gamepadState1.IsConnected)
            {
                // Digital buttons pass 0 for both x and y; only sticks and triggers carry analog
                // values.
                if (gamepadState1.IsButtonDown(Buttons.A))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.A, 0, 0, gameTime);
                }
                if (gamepadState1.IsButtonDown(Buttons.B))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.B, 0, 0, gameTime);
                }
                if (gamepadState1.IsButtonDown(Buttons.X))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.X, 0, 0, gameTime);
                }
                if (gamepadState1.IsButtonDown(Buttons.Y))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.Y, 0, 0, gameTime);
                }
                // The four D-pad directions are tested independently, so a diagonal press such as
                // left plus up sends both DPADLEFT and DPADUP in the same frame.
                if (gamepadState1.IsButtonDown(Buttons.DPadLeft))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.DPADLEFT, 0, 0, gameTime);
                }
                if (gamepadState1.IsButtonDown(Buttons.DPadRight))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.DPADRIGHT, 0, 0, gameTime);
                }
                if (gamepadState1.IsButtonDown(Buttons.DPadUp))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.DPADUP, 0, 0, gameTime);
                }
                if (gamepadState1.IsButtonDown(Buttons.DPadDown))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.DPADDOWN, 0, 0, gameTime);
                }
                // Back and Start are reported like any other button, on every frame while held;
                // nothing here debounces them.
                if (gamepadState1.IsButtonDown(Buttons.Back))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.BACK, 0, 0, gameTime);
                }
                if (gamepadState1.IsButtonDown(Buttons.Start))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.START, 0, 0, gameTime);
                }
                // Shoulder buttons are checked right before LB, so RB reaches the handler first
                // when both are held.
                if (gamepadState1.IsButtonDown(Buttons.RightShoulder))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.RB, 0, 0, gameTime);
                }
                if (gamepadState1.IsButtonDown(Buttons.LeftShoulder))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.LB, 0, 0, gameTime);
                }

                // The right stick is reported when either axis reaches 0.3 in magnitude, inclusive
                // at both ends. For example, (0.1, -0.3) passes on Y, while (0.29, 0.29) is
                // dropped even though its length is about 0.41, because each axis is tested alone.
                // The raw axis values are forwarded without rescaling from the dead zone.
                if ((gamepadState1.ThumbSticks.Right.X <= -0.3) || (gamepadState1.ThumbSticks.Right.X >= 0.3) || (gamepadState1.ThumbSticks.Right.Y <= -0.3) || (gamepadState1.ThumbSticks.Right.Y >= 0.3))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.RS, gamepadState1.ThumbSticks.Right.X, gamepadState1.ThumbSticks.Right.Y, gameTime);
                }

                // Same per-axis test for the left stick. It is dispatched after the right stick,
                // so when both are pushed the handler sees RS before LS in the same frame.
                if ((gamepadState1.ThumbSticks.Left.X <= -0.3) || (gamepadState1.ThumbSticks.Left.X >= 0.3) || (gamepadState1.ThumbSticks.Left.Y <= -0.3) || (gamepadState1.ThumbSticks.Left.Y >= 0.3))
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.LS, gamepadState1.ThumbSticks.Left.X, gamepadState1.ThumbSticks.Left.Y, gameTime);
                }

                // Triggers use a strict comparison, unlike the sticks: exactly 0.3 is not
                // reported, while 0.31 is. The trigger value travels in x, and y is always 0.
                if (gamepadState1.Triggers.Right > 0.3)
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.RT, gamepadState1.Triggers.Right, 0.0f, gameTime);
                }

                // The left trigger is the last input checked for each pad.
                if (gamepadState1.Triggers.Left > 0.3)
                {
                    World.Instance.HandleController(1, GlobalStructs.ControllerButtons.LT, gamepadState1.Triggers.Left, 0.0f, gameTime);
                }
            }

            // Pad 2 repeats the pad 1 checks with id 2. The four blocks share no code, so a change
            // to a threshold, the button order or the argument layout has to be made in all four
            // to keep the pads consistent.
            if (gamepadState2.IsConnected)
            {
                if (gamepadState2.IsButtonDown(Buttons.A))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.A, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.B))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.B, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.X))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.X, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.Y))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.Y, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.DPadLeft))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.DPADLEFT, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.DPadRight))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.DPADRIGHT, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.DPadUp))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.DPADUP, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.DPadDown))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.DPADDOWN, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.Back))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.BACK, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.Start))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.START, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.RightShoulder))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.RB, 0, 0, gameTime);
                }
                if (gamepadState2.IsButtonDown(Buttons.LeftShoulder))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.LB, 0, 0, gameTime);
                }

                // Pad 2's sticks use the same 0.3 per-axis dead zone as pad 1 and forward the raw
                // X and Y.
                if ((gamepadState2.ThumbSticks.Right.X <= -0.3) || (gamepadState2.ThumbSticks.Right.X >= 0.3) || (gamepadState2.ThumbSticks.Right.Y <= -0.3) || (gamepadState2.ThumbSticks.Right.Y >= 0.3))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.RS, gamepadState2.ThumbSticks.Right.X, gamepadState2.ThumbSticks.Right.Y, gameTime);
                }

                if ((gamepadState2.ThumbSticks.Left.X <= -0.3) || (gamepadState2.ThumbSticks.Left.X >= 0.3) || (gamepadState2.ThumbSticks.Left.Y <= -0.3) || (gamepadState2.ThumbSticks.Left.Y >= 0.3))
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.LS, gamepadState2.ThumbSticks.Left.X, gamepadState2.ThumbSticks.Left.Y, gameTime);
                }

                if (gamepadState2.Triggers.Right > 0.3)
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.RT, gamepadState2.Triggers.Right, 0.0f, gameTime);
                }

                if (gamepadState2.Triggers.Left > 0.3)
                {
                    World.Instance.HandleController(2, GlobalStructs.ControllerButtons.LT, gamepadState2.Triggers.Left, 0.0f, gameTime);
                }
            }

            // Pad 3 block, id 3. A disconnected pad 2 does not prevent pads 3 and 4 from being
            // handled, because each block only checks its own IsConnected.
            if (gamepadState3.IsConnected)
            {
                if (gamepadState3.IsButtonDown(Buttons.A))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.A, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.B))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.B, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.X))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.X, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.Y))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.Y, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.DPadLeft))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.DPADLEFT, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.DPadRight))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.DPADRIGHT, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.DPadUp))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.DPADUP, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.DPadDown))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.DPADDOWN, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.Back))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.BACK, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.Start))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.START, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.RightShoulder))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.RB, 0, 0, gameTime);
                }
                if (gamepadState3.IsButtonDown(Buttons.LeftShoulder))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.LB, 0, 0, gameTime);
                }

                if ((gamepadState3.ThumbSticks.Right.X <= -0.3) || (gamepadState3.ThumbSticks.Right.X >= 0.3) || (gamepadState3.ThumbSticks.Right.Y <= -0.3) || (gamepadState3.ThumbSticks.Right.Y >= 0.3))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.RS, gamepadState3.ThumbSticks.Right.X, gamepadState3.ThumbSticks.Right.Y, gameTime);
                }

                if ((gamepadState3.ThumbSticks.Left.X <= -0.3) || (gamepadState3.ThumbSticks.Left.X >= 0.3) || (gamepadState3.ThumbSticks.Left.Y <= -0.3) || (gamepadState3.ThumbSticks.Left.Y >= 0.3))
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.LS, gamepadState3.ThumbSticks.Left.X, gamepadState3.ThumbSticks.Left.Y, gameTime);
                }

                if (gamepadState3.Triggers.Right > 0.3)
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.RT, gamepadState3.Triggers.Right, 0.0f, gameTime);
                }

                if (gamepadState3.Triggers.Left > 0.3)
                {
                    World.Instance.HandleController(3, GlobalStructs.ControllerButtons.LT, gamepadState3.Triggers.Left, 0.0f, gameTime);
                }
            }

            // Pad 4 block, id 4, dispatched last in each call, so its input reaches World after
            // everything from pads 1 to 3 in the same frame.
            if (gamepadState4.IsConnected)
            {
                if (gamepadState4.IsButtonDown(Buttons.A))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.A, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.B))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.B, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.X))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.X, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.Y))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.Y, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.DPadLeft))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.DPADLEFT, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.DPadRight))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.DPADRIGHT, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.DPadUp))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.DPADUP, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.DPadDown))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.DPADDOWN, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.Back))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.BACK, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.Start))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.START, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.RightShoulder))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.RB, 0, 0, gameTime);
                }
                if (gamepadState4.IsButtonDown(Buttons.LeftShoulder))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.LB, 0, 0, gameTime);
                }

                if ((gamepadState4.ThumbSticks.Right.X <= -0.3) || (gamepadState4.ThumbSticks.Right.X >= 0.3) || (gamepadState4.ThumbSticks.Right.Y <= -0.3) || (gamepadState4.ThumbSticks.Right.Y >= 0.3))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.RS, gamepadState4.ThumbSticks.Right.X, gamepadState4.ThumbSticks.Right.Y, gameTime);
                }

                if ((gamepadState4.ThumbSticks.Left.X <= -0.3) || (gamepadState4.ThumbSticks.Left.X >= 0.3) || (gamepadState4.ThumbSticks.Left.Y <= -0.3) || (gamepadState4.ThumbSticks.Left.Y >= 0.3))
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.LS, gamepadState4.ThumbSticks.Left.X, gamepadState4.ThumbSticks.Left.Y, gameTime);
                }

                if (gamepadState4.Triggers.Right > 0.3)
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.RT, gamepadState4.Triggers.Right, 0.0f, gameTime);
                }

                if (gamepadState4.Triggers.Left > 0.3)
                {
                    World.Instance.HandleController(4, GlobalStructs.ControllerButtons.LT, gamepadState4.Triggers.Left, 0.0f, gameTime);
                }
            }
        }


        /// <summary>
        /// Sets the two rumble motor speeds for pad 1 to 4, passing left and right straight to
        /// GamePad.SetVibration, which in XNA takes values from 0 to 1. Any other controller
        /// number, such as 0 or 5, matches no case and is silently ignored. Rumble stays on until
        /// StopVibration or another call changes it.
        /// </summary>
        public void StartVibration(int controller, float left, float right)
        {
            switch (controller)
            {
                case 1:
                    GamePad.SetVibration(PlayerIndex.One, left, right);
                    break;
                case 2:
                    GamePad.SetVibration(PlayerIndex.Two, left, right);
                    break;
                case 3:
                    GamePad.SetVibration(PlayerIndex.Three, left, right);
                    break;
                case 4:
                    GamePad.SetVibration(PlayerIndex.Four, left, right);
                    break;
            }
        }


        /// <summary>
        /// Turns both motors off for the given pad by setting them to 0. Like StartVibration, it
        /// acts only on 1 to 4 and does nothing for other numbers.
        /// </summary>
        public void StopVibration(int controller)
        {
            switch (controller)
            {
                case 1:
                    GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
                    break;
                case 2:
                    GamePad.SetVibration(PlayerIndex.Two, 0.0f, 0.0f);
                    break;
                case 3:
                    GamePad.SetVibration(PlayerIndex.Three, 0.0f, 0.0f);
                    break;
                case 4:
                    GamePad.SetVibration(PlayerIndex.Four, 0.0f, 0.0f);
                    break;
            }
        }
    }
}
