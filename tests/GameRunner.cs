using System.Drawing;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElementalGame.Tests
{
    /// <summary>
    /// Runs the game as Program creates it, frame by frame, with the input that a test gives the stand-in.
    /// </summary>
    public class GameRunner
    {
        public ElementalGame Game = new ElementalGame();

        public GameRunner()
        {
            Keyboard.SetState(new KeyboardState());
            Mouse.SetState(new MouseState { X = 400, Y = 300 });
            Game.RunOneFrame();
        }

        /// <summary>Holds the keys down for one frame, then releases them for one.</summary>
        public void Press(params Keys[] keys)
        {
            Hold(1, keys);
            Game.RunOneFrame();
        }

        /// <summary>From the title through both setup menus into play.</summary>
        public void StartPlay()
        {
            Press(Keys.Enter);
            Press(Keys.Enter);
            Press(Keys.Enter);
        }

        public GameFlow Flow { get { return (GameFlow)Field("gameFlow"); } }

        public Human Player(int index)
        {
            return Flow.objectLibrary.humans[index];
        }

        /// <summary>Runs frames with the keys and mouse buttons held.</summary>
        public void Hold(int frames, ButtonState left, ButtonState right, params Keys[] keys)
        {
            MouseState mouse = Mouse.GetState();
            Mouse.SetState(new MouseState { X = mouse.X, Y = mouse.Y, LeftButton = left, RightButton = right });
            Keyboard.SetState(new KeyboardState(keys));
            for (int i = 0; i < frames; i++)
                Game.RunOneFrame();
            Mouse.SetState(new MouseState { X = mouse.X, Y = mouse.Y });
            Keyboard.SetState(new KeyboardState());
        }

        public void Hold(int frames, params Keys[] keys)
        {
            Hold(frames, ButtonState.Released, ButtonState.Released, keys);
        }

        /// <summary>Moves the pointer by (dx, dy) and runs a frame.</summary>
        public void MoveMouse(int dx, int dy)
        {
            MouseState mouse = Mouse.GetState();
            Mouse.SetState(new MouseState { X = mouse.X + dx, Y = mouse.Y + dy });
            Game.RunOneFrame();
        }

        public string State { get { return Field("gameState").ToString(); } }

        public object Field(string name)
        {
            return typeof(ElementalGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        }

        public Color Pixel(int x, int y)
        {
            return Game.GraphicsDevice.BackBuffer.GetPixel(x, y);
        }

        public static bool White(Color p)
        {
            return p.R > 200 && p.G > 200 && p.B > 200;
        }

        /// <summary>How many pixels of the rectangle match.</summary>
        public int Count(int left, int top, int width, int height, System.Func<Color, bool> match)
        {
            int count = 0;
            for (int x = left; x < left + width; x++)
                for (int y = top; y < top + height; y++)
                    if (match(Pixel(x, y)))
                        count++;
            return count;
        }
    }
}
