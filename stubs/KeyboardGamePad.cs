// Stand-in for an Xbox controller, a device these machines do not have. It attaches an SDL
// virtual game controller, which MonoGame then reports through GamePad.GetState like a real one,
// and sets its sticks, triggers and buttons every frame from the keyboard. A real controller
// still works beside it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    public class KeyboardGamePad : GameComponent
    {
        /// <summary>
        /// Keys that hold a button down. Buttons are numbered in SDL's game controller order.
        /// </summary>
        public static readonly Dictionary<Keys, int> ButtonKeys = new Dictionary<Keys, int>
        {
            { Keys.A, 0 },          // A: fire, select
            { Keys.B, 1 },          // B: bomb, back
            { Keys.X, 2 },          // X: power / wide mode
            { Keys.Enter, 6 },      // Start: pause
            { Keys.Q, 9 },          // left shoulder: previous weapon
            { Keys.E, 10 },         // right shoulder: next weapon
        };

        const int AXIS_LEFT_X = 0, AXIS_LEFT_Y = 1, AXIS_RIGHT_X = 2, AXIS_RIGHT_Y = 3, AXIS_TRIGGER_RIGHT = 5;
        const short AXIS_MAX = 32767;

        [StructLayout(LayoutKind.Sequential)]
        struct VirtualJoystickDesc
        {
            public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
            public uint button_mask, axis_mask;
            public IntPtr name, userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
        }

        const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern void SDL_JoystickUpdate();

        readonly IntPtr Joystick;

        KeyboardGamePad(Game game, IntPtr joystick)
            : base(game)
        {
            Joystick = joystick;
        }

        /// <summary>
        /// Attaches the controller and adds the component that drives it. The Game constructor
        /// must have run, since it starts SDL.
        /// </summary>
        public static KeyboardGamePad Attach(Game game)
        {
            VirtualJoystickDesc Desc = new VirtualJoystickDesc { version = 1, type = 1, naxes = 6, nbuttons = 15 };
            Desc.name = Marshal.StringToHGlobalAnsi("Keyboard game controller");
            int DeviceIndex = SDL_JoystickAttachVirtualEx(ref Desc);
            if (DeviceIndex < 0)
            {
                throw new InvalidOperationException("SDL could not attach the virtual game controller");
            }

            KeyboardGamePad Pad = new KeyboardGamePad(game, SDL_JoystickOpen(DeviceIndex));
            game.Components.Add(Pad);
            return Pad;
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState Keyboard = Microsoft.Xna.Framework.Input.Keyboard.GetState();

            foreach (KeyValuePair<Keys, int> Button in ButtonKeys)
            {
                SDL_JoystickSetVirtualButton(Joystick, Button.Value, (byte)(Keyboard.IsKeyDown(Button.Key) ? 1 : 0));
            }

            // SDL's stick Y grows downwards.
            SDL_JoystickSetVirtualAxis(Joystick, AXIS_LEFT_X, Axis(Keyboard, Keys.Left, Keys.Right));
            SDL_JoystickSetVirtualAxis(Joystick, AXIS_LEFT_Y, Axis(Keyboard, Keys.Up, Keys.Down));
            SDL_JoystickSetVirtualAxis(Joystick, AXIS_RIGHT_X, Axis(Keyboard, Keys.J, Keys.L));
            SDL_JoystickSetVirtualAxis(Joystick, AXIS_RIGHT_Y, Axis(Keyboard, Keys.I, Keys.K));
            // SDL maps a trigger's full axis range onto 0..1, so released is the axis minimum.
            SDL_JoystickSetVirtualAxis(Joystick, AXIS_TRIGGER_RIGHT, Keyboard.IsKeyDown(Keys.Space) ? AXIS_MAX : short.MinValue);

            // Applies the new values at once, also when the game is stepped without its event loop.
            SDL_JoystickUpdate();

            base.Update(gameTime);
        }

        static short Axis(KeyboardState Keyboard, Keys Negative, Keys Positive)
        {
            int Value = (Keyboard.IsKeyDown(Positive) ? AXIS_MAX : 0) - (Keyboard.IsKeyDown(Negative) ? AXIS_MAX : 0);
            return (short)Value;
        }
    }
}
