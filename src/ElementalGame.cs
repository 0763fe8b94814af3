#region File Description
//-----------------------------------------------------------------------------
// ElementalGame.cs
//
// Class for Games Winter Program, Computer Graphics 2, Assignment #2
// This class is used to create a game using the XNA Game class.  It is used to draw simple 3D models.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ElementalGame
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
	public class ElementalGame : Microsoft.Xna.Framework.Game
    {
        #region Declarations

        //Graphics related fields
        public const int GAME_WINDOW_WIDTH = 800;                                               //The width of the game window in pixels
        public const int GAME_WINDOW_HEIGHT = 600;                                              //The height of the game window in pixels

        public static bool WINDOW_IN_FOCUS = true;                                              //Flag used to pause the game when it is alt-tabbed
        public static bool ENABLE_BASIC_SHADERS = false;                                        //Flag is set to true if SM 2.0 is not available to the graphics card and our fallback rendering methods are used.

        private GraphicsDeviceManager graphics;
        private ContentManager content;
        private SpriteBatch spriteBatch;
        private List<Viewport> viewportList = new List<Viewport>();                             //List of viewports used for drawing more than one split screen
        private int clientWidth;
        private int clientHeight;
        private float clientMinDepth;
        private float clientMaxDepth;
        private bool isFullScreen = false; //enable or disable fullscreen mode for games (this is disabled for immediate development purposes)

        private int MAX_HUMANS = 4;
        List<Human> humans;
        private int MAX_BOTS = 4;
        private int MAX_PROPS = 0;

        //Game states
        private GameState gameState;
        enum GameState
        {
            TITLE_SCREEN,
            GAME_SETUP,
            PLAYER_SETUP,
            GAME_MODE,
            GAME_OVER
        }
        private TitleScreen titleScreen = new TitleScreen();
        private GameSetup gameSetup = new GameSetup();
        private PlayerSetup playerSetup = new PlayerSetup();
        private ControlsSetup controlsSetup = new ControlsSetup();
        private GameOverScreen gameOverScreen = new GameOverScreen();
        private GameFlow gameFlow;

        //Used to track gamer input across menu options
        private int numberOfPlayers = 0;
        private bool buttonsReleased = true;
        private bool controlsInverted = true;

        private AudioEngine audioEngine;
        private WaveBank waveBank;
        private SoundBank soundBank;
        private Cue backgroundMusic;
        #endregion

        #region Constructors
        public ElementalGame()
            : base()
        {
            //Initializes the graphics and content managers
            graphics = new GraphicsDeviceManager(this);
            content = new ContentManager(Services);

            //Game.Services is used to specify a current graphics device and query its capabilities
            GraphicsDeviceCapabilities deviceCaps;

            //Check the adapters on the user's machine to make sure they support Shader Model 2.0 to render our scenes.
            foreach (GraphicsAdapter adapter in GraphicsAdapter.Adapters)
            {
                deviceCaps = adapter.GetCapabilities(DeviceType.Hardware);
                if (deviceCaps.MaxPixelShaderProfile < ShaderProfile.PS_2_0)
                {
                    // Switch to basic effect for drawing
                    ENABLE_BASIC_SHADERS = true;
#if DEBUG 
                        System.Diagnostics.Debug.WriteLine("This adapter does not support Shader Model 2.0.");
#endif
                }
            }
        }
        #endregion

        #region Game Initialization & Content Loading Methods

        protected override void Initialize()
        {
            clientWidth = Window.ClientBounds.Width;
            clientHeight = Window.ClientBounds.Height;
            clientMinDepth = graphics.GraphicsDevice.Viewport.MinDepth;
            clientMaxDepth = graphics.GraphicsDevice.Viewport.MaxDepth;

            //Initializes the audio engine and soundbanks

			audioEngine = new AudioEngine("_audio/Oversoul.xgs");
			waveBank = new WaveBank(audioEngine, "_audio/Wave Bank.xwb");
			soundBank = new SoundBank(audioEngine, "_audio/Sound Bank.xsb");

            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            gameState = GameState.TITLE_SCREEN;

            // Initialize the font writer
            TextWriter.initFont(graphics.GraphicsDevice, content);

            // Enable or disable full screen mode
            graphics.IsFullScreen = isFullScreen;

            base.Initialize();
        }

        protected override void OnDeactivated(object sender, EventArgs args)
        {
            base.OnDeactivated(sender, args);
            WINDOW_IN_FOCUS = false; //Applications should only handle input if the window is focused
        }

        protected override void OnActivated(object sender, EventArgs args)
        {
            base.OnActivated(sender, args);
            WINDOW_IN_FOCUS = true; //Applications should only handle input if the window is focused
        }
        private void CheckForControllers()
        {
            int MAP_SIZE = gameFlow.objectLibrary.terrain.collisionMapSize;
            //Xbox360: Player 1 controls character corner 1, Player 2 controls character 2 corner 3, Player 3 controls character 3 corner 3, Player 4 controls character 4 corner 4
            if (GamePad.GetState(PlayerIndex.One).IsConnected && humans[0].isConnected == false)
            {
                int i = 0;
                numberOfPlayers++;
                ResetViewports(numberOfPlayers);

                humans[i].xboxController = new GameController(GameController.DEVICE_GAMEPAD, PlayerIndex.One, clientHeight, clientWidth);
                humans[i].pcController = new GameController(GameController.DEVICE_MOUSE_KEYBOARD, PlayerIndex.One, clientHeight, clientWidth);

                //Load the human character model onto the screen
                humans[i].LoadContent(graphics, content);
                humans[i].mass.SetPosition(new Vector3(100, Player.DEFAULT_PLAYER_HEIGHT, 100), new Vector3(100, Player.DEFAULT_PLAYER_HEIGHT, 101));
                humans[i].health = 100;
                humans[i].manna = 100;

                //Make sure the gamecontrollers are initially saved on Game Flow
                gameFlow.objectLibrary.humans[i] = humans[i];
            }
            if (GamePad.GetState(PlayerIndex.Two).IsConnected && humans[1].isConnected == false)
            {
                int i = 1;
                humans[i] = new Human(i);
                numberOfPlayers++;
                ResetViewports(numberOfPlayers);

                humans[i].xboxController = new GameController(GameController.DEVICE_GAMEPAD, PlayerIndex.Two, clientHeight, clientWidth);
                humans[i].mass.MovePlayer(100);
                humans[i].mass.Strafe(-100);
                humans[i].LoadContent(graphics, content);
                humans[i].mass.SetPosition(new Vector3(MAP_SIZE - 100, Player.DEFAULT_PLAYER_HEIGHT, 100), new Vector3(MAP_SIZE - 100, Player.DEFAULT_PLAYER_HEIGHT, 101));
                humans[i].health = 100;
                humans[i].manna = 100;

                //Make sure the gamecontrollers are initially saved on Game Flow
                gameFlow.objectLibrary.humans[i] = humans[i];
            }
            if (GamePad.GetState(PlayerIndex.Three).IsConnected && humans[2].isConnected == false)
            {
                int i = 2;
                humans[i] = new Human(i);
                numberOfPlayers++;
                ResetViewports(numberOfPlayers);

                humans[i].LoadContent(graphics, content);
                humans[i].xboxController = new GameController(GameController.DEVICE_GAMEPAD, PlayerIndex.Three, clientHeight, clientWidth);
                humans[i].mass.SetPosition(new Vector3(MAP_SIZE - 100, Player.DEFAULT_PLAYER_HEIGHT, MAP_SIZE - 100), new Vector3(MAP_SIZE - 100, Player.DEFAULT_PLAYER_HEIGHT,MAP_SIZE - 99));
                humans[i].health = 100;
                humans[i].manna = 100;

                //Make sure the gamecontrollers are initially saved on Game Flow
                gameFlow.objectLibrary.humans[i] = humans[i];
            }
            if (GamePad.GetState(PlayerIndex.Four).IsConnected && humans[3].isConnected == false)
            {
                int i = 3;
                humans[i] = new Human(i);
                numberOfPlayers++;
                ResetViewports(numberOfPlayers);

                humans[i].LoadContent(graphics, content);
                humans[i].xboxController = new GameController(GameController.DEVICE_GAMEPAD, PlayerIndex.Four, clientHeight, clientWidth);
                humans[i].mass.SetPosition(new Vector3(100, Player.DEFAULT_PLAYER_HEIGHT, MAP_SIZE - 100), new Vector3(100, Player.DEFAULT_PLAYER_HEIGHT, MAP_SIZE - 101));
                humans[i].health = 100;
                humans[i].manna = 100;

                //Make sure the gamecontrollers are initially saved on Game Flow
                gameFlow.objectLibrary.humans[i] = humans[i];
            }

            //Keyboard: WADS Controls Player 1 PC with keyboard entry
            if (numberOfPlayers == 0)
            {
                numberOfPlayers = 1;
                ResetViewports(numberOfPlayers);

                humans[0].pcController = new GameController(GameController.DEVICE_MOUSE_KEYBOARD, PlayerIndex.One, clientHeight, clientWidth);
                humans[0].LoadContent(graphics, content);
                humans[0].mass.SetPosition(new Vector3(100, Player.DEFAULT_PLAYER_HEIGHT, 100), new Vector3(100, Player.DEFAULT_PLAYER_HEIGHT, 101));
                humans[0].health = 100;
                humans[0].manna = 100;

                //Make sure the gamecontrollers are initially saved on Game Flow
                gameFlow.objectLibrary.humans[0] = humans[0];
            }
        }

        #region Check for gameover
        public void CheckForGameOver()
        {
            if (numberOfPlayers == 1)
            {
                //SINGLE PLAYER MODE
            }
            else
            {
                int numPlayersAlive = MAX_HUMANS;
                if (gameState == GameState.GAME_MODE)
                {
                    //Check if 3 out of the four players are dead, then end the game
                    if (numPlayersAlive > 1)
                    {
                        for (int i = 0; i < humans.Count; i++)
                        {
                            if (!humans[i].IsAlive())
                            {
                                numPlayersAlive--;
                            }
                        }
                        if (numPlayersAlive == 1)
                        {
                            gameState = GameState.GAME_OVER;
                        }
                    }
                }
            }
        }
        #endregion

        //This method will reset the viewports based on the number of players in the game
        public void ResetViewports(int numPlayers)
        {
            //Clear any previous viewport information
            viewportList.Clear();

            Viewport viewport = new Viewport();
            int viewportWidth;
            int viewportHeight;

            //Do we have more than two players?
            if (numPlayers > 2)
            {
                //Set the viewports to be in a 2x2 grid.
                viewportWidth = clientWidth / 2;
            }
            else
            {
                //Single row for 1, 2
                viewportWidth = clientWidth;
            }

            //Do we have more than one player?
            if (numPlayers > 1)
            {
                viewportHeight = clientHeight / 2;
            }
            else
            {
                viewportHeight = clientHeight;
            }

            for (int i = 0; i < numPlayers; ++i)
            {
                if (numPlayers > 2)
                {
                    //Configure horizontal viewports for a 2x2 grid
                    viewport.X = (i % 2) * viewportWidth;
                    viewport.Y = (i / 2) * viewportHeight;
                }
                else
                {
                    //Configure 1x2 grid
                    viewport.X = 0;
                    viewport.Y = (i % 2) * viewportHeight;
                }
                viewport.Width = viewportWidth;
                viewport.Height = viewportHeight;
                viewport.MinDepth = clientMinDepth;
                viewport.MaxDepth = clientMaxDepth;

                viewportList.Add(viewport);
            }
        }

        //Only loads textures and models when activated
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
            if (loadAllContent == true)
            {
                humans = new List<Human>(MAX_HUMANS);
                for (int i = 0; i < MAX_HUMANS; i++)
                {
                    humans.Add(new Human(i));
                }
                gameFlow = new GameFlow(MAX_HUMANS, MAX_BOTS, MAX_PROPS);

                //Load the XNA content, bots, humans, etc. The terrain gives the map size that places the players.
                gameFlow.LoadContent(graphics, content);
                CheckForControllers();

                //Background theme music
                backgroundMusic = soundBank.GetCue("Theme4");
                backgroundMusic.Play();
            }
        }

        protected override void UnloadGraphicsContent(bool unloadAllContent)
        {
            if (unloadAllContent == true)
            {
                content.Unload();
            }
        }
        #endregion

        #region Update & Draw Methods

        //Allows the game to run logic such as updating the world, checking for collisions, gathering input, and playing audio 
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
            KeyboardState keyState = Keyboard.GetState();
            if (gamePadState.Buttons.Back == ButtonState.Pressed || keyState.IsKeyDown(Keys.Escape))
            {
                this.Exit();
            }

            // Update the audio engine
            audioEngine.Update();

            gameFlow.objectLibrary.  humans[0].controllerInput.manualOverride = false;    //Manually has the direct sight
            gameFlow.objectLibrary.humans[0].controllerInput.directAttack = true;
            gameFlow.objectLibrary.humans[0].controllerInput.elementUse = 0.1f;
            gameFlow.objectLibrary.humans[0].controllerInput.modeSwitch = GameController.ElementalMode.WATER_MODE;
            gameFlow.objectLibrary.humans[0].controllerInput.playerMotion = new Vector2(0, 1.0f);
            gameFlow.objectLibrary.humans[0].controllerInput.playerRotation = new Vector2(0.1f, 0);
            gameFlow.objectLibrary.humans[0].controllerInput.shieldAttack = false;

            // Check the player input controls
            CheckForControllers();
            CheckForGameOver();

            if (buttonsReleased)
            {
                //Check if we are on the title screen state and the user pressed a button
                if (gameState == GameState.TITLE_SCREEN)
                {
                    if (gamePadState.Buttons.Start == ButtonState.Pressed || keyState.IsKeyDown(Keys.Enter))
                    {
                        // Play the cuecard for the title screen.
                        soundBank.PlayCue("menuClose");

                        gameState = GameState.GAME_SETUP;
                        buttonsReleased = false;
                    }
                }
                else if(gameState == GameState.GAME_MODE)
                {
                    gameFlow.Update();
                }
                else if(gameState == GameState.GAME_OVER)
                {
                    //Close the game if the gamers hit the start button
                    if (gamePadState.Buttons.Start == ButtonState.Pressed || keyState.IsKeyDown(Keys.Enter))
                    {
                        this.Exit();
                    }
                }
                else
                {
                    /************************************
                     * Move up and down in the menu *
                     * **********************************/
                    if (gamePadState.DPad.Up == ButtonState.Pressed || gamePadState.DPad.Down == ButtonState.Pressed || keyState.IsKeyDown(Keys.Up) || keyState.IsKeyDown(Keys.Down))
                    {
                        // Play the cuecard for the title screen.
                        soundBank.PlayCue("Tin");

                        if (gameState == GameState.GAME_SETUP)
                        {
                            if (gamePadState.DPad.Up == ButtonState.Pressed || keyState.IsKeyDown(Keys.Up))
                            {
                                gameSetup.GetMenu().PreviousMenuElement();
                            }
                            else
                            {
                                gameSetup.GetMenu().NextMenuElement();
                            }
                        }
                        else if (gameState == GameState.PLAYER_SETUP)
                        {
                            if (gamePadState.DPad.Up == ButtonState.Pressed || keyState.IsKeyDown(Keys.Up))
                            {
                                playerSetup.GetMenu().PreviousMenuElement();
                            }
                            else
                            {
                                playerSetup.GetMenu().NextMenuElement();
                            }
                        }
                        buttonsReleased = false;
                    }
                    /************************************
                     * Move left and right in the menu *
                     * **********************************/
                    else if (gamePadState.DPad.Left == ButtonState.Pressed || gamePadState.DPad.Right == ButtonState.Pressed || keyState.IsKeyDown(Keys.Left) || keyState.IsKeyDown(Keys.Right))
                    {
                        // Play the cuecard for the title screen.
                        soundBank.PlayCue("wrongButton");

                        GameMenuElement menuElement = new GameMenuElement();

                        if (gameState == GameState.GAME_SETUP)
                        {
                            menuElement = gameSetup.GetMenu().GetActiveMenuElement();
                        }
                        else if (gameState == GameState.PLAYER_SETUP)
                        {
                            menuElement = playerSetup.GetMenu().GetActiveMenuElement();
                        }

                        if (menuElement.GetElementType() == MenuElementType.OPTION)
                        {
                            GameMenuOption subMenu = (GameMenuOption)menuElement;
                            if (gamePadState.DPad.Left == ButtonState.Pressed || keyState.IsKeyDown(Keys.Left))
                            {
                                subMenu.PreviousOption();
                            }
                            else
                            {
                                subMenu.NextOption();
                            }

                            //Update controls as the user interacts with the menu
                            if (gameState == GameState.GAME_SETUP)
                            {
                                if (subMenu.GetTitle() == "Invert controls")
                                {
                                    if (subMenu.GetActiveOption() == "Yes")
                                    {
                                        controlsInverted = true;
                                    }
                                    else
                                    {
                                        controlsInverted = false;
                                    }
                                }
                            }
                        }
                        else if (menuElement.GetElementType() == MenuElementType.VALUE)
                        {
                            GameMenuValueInput slider = (GameMenuValueInput)menuElement;
                            int menuIndex = playerSetup.GetMenu().GetActiveIndex();

                            if (gamePadState.DPad.Left == ButtonState.Pressed || keyState.IsKeyDown(Keys.Left))
                            {
                                slider.Decrement();
                            }
                            else
                            {
                                slider.Increment();
                            }

                            //Update player color
                            if (gameState == GameState.PLAYER_SETUP)
                            {
                                if (slider.GetTitle() == "Color Red")
                                {
                                    if (menuIndex < PlayerSetup.PLAYER2_LABEL)
                                    {
                                        humans[0].playerColor.X = slider.GetValue();
                                    }
                                    else
                                    {
                                        humans[1].playerColor.X = slider.GetValue();
                                    }
                                }
                                else if (slider.GetTitle() == "Color Green")
                                {
                                    if (menuIndex < PlayerSetup.PLAYER2_LABEL)
                                    {
                                        humans[0].playerColor.Y = slider.GetValue();
                                    }
                                    else
                                    {
                                        humans[1].playerColor.Y = slider.GetValue();
                                    }
                                }
                                else if (slider.GetTitle() == "Color Blue")
                                {
                                    if (menuIndex < PlayerSetup.PLAYER2_LABEL)
                                    {
                                        humans[0].playerColor.Z = slider.GetValue();
                                    }
                                    else
                                    {
                                        humans[1].playerColor.Z = slider.GetValue();
                                    }
                                }
                            }
                        }
                        buttonsReleased = false;
                    }

                    /********************************************************
                     Update human player controls for keyboard and pc devices
                     * *****************************************************/
                    if (!buttonsReleased)
                    {
                        if(gameState == GameState.GAME_SETUP)
                        {
                            //Update the controls so we can reinitialize the controls
                            foreach (Human player in humans)
                            {
                                player.controlsInverted = controlsInverted;
                            }
                        }
                    }

                    /************************************
                     * Change game states on start button *
                     * **********************************/
                    if (gamePadState.Buttons.Start == ButtonState.Pressed || keyState.IsKeyDown(Keys.Enter))
                    {
                        if (gameState == GameState.GAME_SETUP)
                        {
                            // Play the cuecard for the title screen.
                            soundBank.PlayCue("wrongButton");

                            gameState = GameState.PLAYER_SETUP;
                        }
                        else if (gameState == GameState.PLAYER_SETUP)
                        {
                            // Play the cuecard for the title screen.
                            soundBank.PlayCue("menuSystemClose");

                            //Stop the background music for the first level (Later buying selection after round music)
                            backgroundMusic.Stop(AudioStopOptions.AsAuthored);

                            //Determines if the game will go into 1 or 2 player mode
                            backgroundMusic = soundBank.GetCue("LoadScreen2");
                            backgroundMusic.Play();

                            gameState = GameState.GAME_MODE;
                        }
                        buttonsReleased = false;
                    }
                }
            }
            else
            {
                //Makes sure all the buttons are released before they can be pressed again
                if (gamePadState.Buttons.Start == ButtonState.Released && gamePadState.DPad.Up == ButtonState.Released && gamePadState.DPad.Down == ButtonState.Released && gamePadState.DPad.Left == ButtonState.Released && gamePadState.DPad.Right == ButtonState.Released && keyState.IsKeyUp(Keys.Up) && keyState.IsKeyUp(Keys.Down) && keyState.IsKeyUp(Keys.Left) && keyState.IsKeyUp(Keys.Right) && keyState.IsKeyUp(Keys.Enter))
                {
                    buttonsReleased = true;
                }
            }

            base.Update(gameTime);
        }

		protected override void Draw(GameTime gameTime)
		{
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            if (gameState == GameState.GAME_MODE)
            {
                gameFlow.Draw(graphics.GraphicsDevice, spriteBatch, viewportList, numberOfPlayers);
            }
            else
            {
                spriteBatch.Begin(
                    SpriteBlendMode.AlphaBlend,
                    SpriteSortMode.FrontToBack,
                    SaveStateMode.None);

                if (gameState == GameState.TITLE_SCREEN)
                {
                    titleScreen.Draw(spriteBatch);
                }
                else if(gameState == GameState.GAME_SETUP)
                {
                    gameSetup.Draw(spriteBatch);
                }
                else if(gameState == GameState.PLAYER_SETUP)
                {
                    playerSetup.Draw(spriteBatch);
                }
                else if (gameState == GameState.GAME_OVER)
                {
                    gameOverScreen.Draw(spriteBatch);
                }
                spriteBatch.End();
                
                graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
                graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;
                graphics.GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
                graphics.GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Wrap;
            }
            base.Draw(gameTime);
        }
        #endregion
    }
}
