// Stand-in for the XNA Framework's input types (the real framework cannot be had here).
// Keyboard and Mouse hold what the window last reported; no gamepad is connected unless a test
// connects one with GamePad.SetState.
using System;
using System.Linq;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    /// <summary>Windows virtual-key codes, as in XNA.</summary>
    public enum Keys
    {
        Enter = 13, Escape = 27, Space = 32, Left = 37, Up = 38, Right = 39, Down = 40,
        D1 = 49, D2 = 50, D3 = 51, D4 = 52, A = 65, D = 68, E = 69, S = 83, W = 87, LeftShift = 160
    }

    public struct KeyboardState
    {
        private Keys[] pressed;

        public KeyboardState(params Keys[] keys)
        {
            pressed = keys;
        }

        public Keys[] GetPressedKeys() { return pressed ?? new Keys[0]; }
        public bool IsKeyDown(Keys key) { return GetPressedKeys().Contains(key); }
        public bool IsKeyUp(Keys key) { return !IsKeyDown(key); }
    }

    public static class Keyboard
    {
        private static KeyboardState state;

        public static KeyboardState GetState() { return state; }

        /// <summary>Sets the keys held down, for tests.</summary>
        public static void SetState(KeyboardState keyboardState) { state = keyboardState; }

        internal static void Press(Keys key)
        {
            state = new KeyboardState(state.GetPressedKeys().Union(new[] { key }).ToArray());
        }

        internal static void Release(Keys key)
        {
            state = new KeyboardState(state.GetPressedKeys().Where(k => k != key).ToArray());
        }
    }

    /// <summary>The pointer in the window's client pixels.</summary>
    public struct MouseState
    {
        public int X, Y;
        public ButtonState LeftButton, RightButton;
    }

    public static class Mouse
    {
        private static MouseState state;

        public static MouseState GetState() { return state; }

        /// <summary>Sets the pointer and buttons, for the window and for tests.</summary>
        public static void SetState(MouseState mouseState) { state = mouseState; }
    }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Back, Start, LeftShoulder, RightShoulder, RightStick;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        private static GamePadState[] states = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex playerIndex) { return states[(int)playerIndex]; }

        /// <summary>Connects a pad and sets its sticks, triggers and buttons, for tests.</summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state) { states[(int)playerIndex] = state; }
    }
}
