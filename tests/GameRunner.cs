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
            Keyboard.SetState(new KeyboardState(keys));
            Game.RunOneFrame();
            Keyboard.SetState(new KeyboardState());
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
    }
}
