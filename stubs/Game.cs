// Stand-in for the XNA Framework's Game, GraphicsDeviceManager and window (the real framework cannot
// be had here). Run shows the back buffer in a Windows Forms window and calls Update and Draw on a
// timer of about 60 Hz; RunOneFrame runs a frame without a window.
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Carries no time in this stub, unlike XNA's GameTime, which reports elapsed and total game
    /// and real time, so Update and Draw cannot read a frame's length from it.
    /// </summary>
    public class GameTime
    {
    }

    public class GameServiceContainer : IServiceProvider
    {
        /// <summary>
        /// Gives null for every type in this stub, which has no AddService; XNA's container returns
        /// the services added to it.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return null;
        }
    }

    public class GameWindow
    {
        public Rectangle ClientBounds
        {
            // Always 800 by 600 here, whatever the window's size, unlike XNA, where it follows the
            // window's client area.
            get { return new Rectangle(0, 0, GraphicsDeviceManager.DefaultBackBufferWidth, GraphicsDeviceManager.DefaultBackBufferHeight); }
        }
    }

    public class GraphicsDeviceManager
    {
        public const int DefaultBackBufferWidth = 800;
        public const int DefaultBackBufferHeight = 600;

        public GraphicsDevice GraphicsDevice { get; private set; }
        public bool IsFullScreen { get; set; }

        public GraphicsDeviceManager(Game game)
        {
            game.graphicsDeviceManager = this;
        }

        internal void CreateDevice()
        {
            GraphicsDevice = new GraphicsDevice(DefaultBackBufferWidth, DefaultBackBufferHeight);
        }
    }

    public class Game : IDisposable
    {
        internal GraphicsDeviceManager graphicsDeviceManager;
        private bool started;
        private Form form;

        public GameServiceContainer Services { get; private set; }
        public GameWindow Window { get; private set; }
        public event EventHandler Exiting;

        /// <summary>The device that the game draws on, for tests.</summary>
        public GraphicsDevice GraphicsDevice { get { return graphicsDeviceManager.GraphicsDevice; } }

        public Game()
        {
            Services = new GameServiceContainer();
            Window = new GameWindow();
        }

        protected virtual void Initialize()
        {
            LoadGraphicsContent(true);
        }

        protected virtual void LoadGraphicsContent(bool loadAllContent) { }
        protected virtual void UnloadGraphicsContent(bool unloadAllContent) { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }
        protected virtual void OnActivated(object sender, EventArgs args) { }
        protected virtual void OnDeactivated(object sender, EventArgs args) { }

        private void Start()
        {
            if (started)
                return;
            started = true;
            graphicsDeviceManager.CreateDevice();
            Initialize();
        }

        /// <summary>Creates the device and initializes the game on the first call, then runs one Update and Draw.</summary>
        public void RunOneFrame()
        {
            Start();
            GameTime gameTime = new GameTime();
            Update(gameTime);
            Draw(gameTime);
        }

        public void Run()
        {
            Start();
            using (form = new GameForm())
            using (PictureBox screen = new PictureBox { Dock = DockStyle.Fill, Image = GraphicsDevice.BackBuffer })
            using (Timer timer = new Timer { Interval = 16 })
            {
                form.Text = Assembly.GetEntryAssembly().GetName().Name;
                form.ClientSize = new System.Drawing.Size(GraphicsDevice.BackBuffer.Width, GraphicsDevice.BackBuffer.Height);
                form.Controls.Add(screen);
                form.KeyDown += (sender, e) => Keyboard.Press(ToXnaKey(e.KeyCode));
                form.KeyUp += (sender, e) => Keyboard.Release(ToXnaKey(e.KeyCode));
                screen.MouseMove += (sender, e) => SetMouse(e, null);
                screen.MouseDown += (sender, e) => SetMouse(e, ButtonState.Pressed);
                screen.MouseUp += (sender, e) => SetMouse(e, ButtonState.Released);
                form.Activated += (sender, e) => OnActivated(this, EventArgs.Empty);
                form.Deactivate += (sender, e) => OnDeactivated(this, EventArgs.Empty);
                form.FormClosed += (sender, e) => timer.Stop();
                timer.Tick += (sender, e) =>
                {
                    RunOneFrame();
                    screen.Invalidate();
                };
                timer.Start();
                Application.Run(form);
            }
            form = null;
            UnloadGraphicsContent(true);
        }

        public void Exit()
        {
            if (Exiting != null)
                Exiting(this, EventArgs.Empty);
            if (form != null)
                form.Close();
        }

        public void Dispose()
        {
        }

        private static Keys ToXnaKey(System.Windows.Forms.Keys key)
        {
            // Both Shift keys become LeftShift here, whereas XNA reports RightShift for the right
            // one.
            return key == System.Windows.Forms.Keys.ShiftKey ? Keys.LeftShift : (Keys)(int)key;
        }

        /// <summary>Moves the pointer and, on a press or release, gives the event's button its new state.</summary>
        private static void SetMouse(MouseEventArgs e, ButtonState? buttonState)
        {
            MouseState mouse = Mouse.GetState();
            mouse.X = e.X;
            mouse.Y = e.Y;
            if (buttonState.HasValue && e.Button == MouseButtons.Left)
                mouse.LeftButton = buttonState.Value;
            if (buttonState.HasValue && e.Button == MouseButtons.Right)
                mouse.RightButton = buttonState.Value;
            Mouse.SetState(mouse);
        }

        /// <summary>Lets arrow keys and Enter reach KeyDown instead of moving the focus.</summary>
        private class GameForm : Form
        {
            public GameForm()
            {
                KeyPreview = true;
            }

            protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
            {
                return false;
            }
        }
    }
}
