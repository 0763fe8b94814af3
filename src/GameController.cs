using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    /// <summary>
    /// A class that helps simplify different types of control inputs.
    /// </summary>
    public class GameController
    {
        /// <summary>
        /// The different element modes
        /// </summary>
        public enum ElementalMode
        {
            /// <summary>
            /// The numbers match Player.ElementalMode, so casting between the two enums keeps the
            /// same element. NONE (4) means no switch was made on that call.
            /// </summary>
            EARTH_MODE = 0,
            FIRE_MODE = 1,
            WATER_MODE = 2,
            AIR_MODE = 3,
            NONE = 4
        }

        /// <summary>
        /// Only these two values select a device. Any other controller type leaves
        /// playerControllerType at -1, and then every getter returns zero, false or NONE.
        /// </summary>
        public const int DEVICE_MOUSE_KEYBOARD = 0;
        public const int DEVICE_GAMEPAD = 1;

        private MouseState mouseState;
        private float lastMouseX, lastMouseY;

        private int windowHeight;
        private int windowWidth;

        private KeyboardState keyboardState;

        private int playerControllerType = -1;

        private GamePadState gamePadState;
        private PlayerIndex playerControllerIndex;

        /// <summary>
        /// Shared latch for GetElementModeSwitching. It is false from the call that reports a mode
        /// until all four mode keys or buttons are up again.
        /// </summary>
        private bool buttonReleased = true;

        public GameController()
        {
        }
        
        /// <summary>
        /// Define the different controllers that are available for control.
        /// Default to mouse and keyboard.
        /// </summary>
        public GameController(int ControllerType, PlayerIndex playerIndex, int gameWindowHeight, int gameWindowWidth)
        {
            if (ControllerType == DEVICE_MOUSE_KEYBOARD)
            {
                // Reading the mouse now seeds lastMouseX/Y, so the first rotation is measured from
                // where the cursor was at construction rather than from the origin.
                mouseState = Mouse.GetState();
                lastMouseX = mouseState.X;
                lastMouseY = mouseState.Y;

                // This state stays empty until UpdateControllers runs, so no key reads as down
                // before then.
                keyboardState = new KeyboardState();

                playerControllerType = ControllerType;
            }
            // Window height
            windowHeight = gameWindowHeight;
            windowWidth = gameWindowWidth;

            if (ControllerType == DEVICE_GAMEPAD)
            {
                // Gamepad state stays at its default until UpdateControllers reads the pad for
                // playerIndex. playerIndex is ignored for mouse and keyboard.
                gamePadState = new GamePadState();
                playerControllerIndex = playerIndex;
                playerControllerType = ControllerType;
            }
        }

        /// <summary>
        /// Gets the player rotation as a vector.
        /// </summary>
        public Vector2 GetObjectRotation()
        {
            // The mouse result is the cursor movement in pixels since the previous call. For
            // example, last (100, 200) and now (103, 198) give (3, -2). Call it once per update,
            // since a second call sees no movement and returns zero. The gamepad result is the
            // right stick, each axis in -1 to 1.
            Vector2 objRotation = new Vector2(0, 0);

            // While the window is unfocused the last position is not updated, so the first call
            // after focus returns measures from the last focused position.
            if (ElementalGame.WINDOW_IN_FOCUS)
            {
                // Update the mouse rotation to be around the thetaY axis.
                if (playerControllerType == DEVICE_MOUSE_KEYBOARD)
                {
                    // Strict bounds exclude the outer pixel row and column of the window, so a
                    // cursor on or beyond the edge gives no rotation.
                    if (mouseState.X > 0 && mouseState.X < windowWidth - 1 &&
                        mouseState.Y > 0 && mouseState.Y < windowHeight - 1)
                    {
                        if ((lastMouseX != mouseState.X) || (lastMouseY != mouseState.Y))
                        {

                            // Calculate the amount of mouse movement
                            objRotation = new Vector2(mouseState.X - lastMouseX, mouseState.Y - lastMouseY);
                        }
                    }

                    // Updated even outside the window, so the next delta is measured from the
                    // latest cursor position, not from where it left the window.
                    lastMouseX = mouseState.X;
                    lastMouseY = mouseState.Y;

                    return objRotation;
                }
                // Update the gamepad rotation to be around thetaY axis.
                else if (playerControllerType == DEVICE_GAMEPAD)
                {
                    return new Vector2(gamePadState.ThumbSticks.Right.X, gamePadState.ThumbSticks.Right.Y);
                }
            }

            // Return a lack of rotation
            return objRotation;
        }
        /// <summary>
        /// Determines in what way the player object should be moved.
        /// </summary>
        public Vector2 GetObjectMotion()
        {
            // The keyboard gives -1, 0 or 1 per axis, with Y = 1 for forward (W). The gamepad
            // gives the left stick, each axis in -1 to 1.
            Vector2 objMotion = new Vector2(0, 0);

            if (playerControllerType == DEVICE_MOUSE_KEYBOARD)
            {
                // A wins over D and W wins over S when both of a pair are held, so opposing keys
                // never cancel to zero.
                if (keyboardState.IsKeyDown(Keys.A))
                {
                    objMotion.X = -1;
                }
                else if (keyboardState.IsKeyDown(Keys.D))
                {
                    objMotion.X = 1;
                }

                if (keyboardState.IsKeyDown(Keys.W))
                {
                    objMotion.Y = 1;
                }
                else if (keyboardState.IsKeyDown(Keys.S))
                {
                    objMotion.Y = -1;
                }

                return objMotion;
            }
            else if (playerControllerType == DEVICE_GAMEPAD)
            {
                // Return the direction that the player should move.
                return new Vector2(gamePadState.ThumbSticks.Left.X, gamePadState.ThumbSticks.Left.Y);
            }

            return objMotion;
        }

        /// <summary>
        /// Determines if the player is firing a direct shot.
        /// Returns true if so.
        /// </summary>
        public bool GetDirectAttackKey()
        {
            if (playerControllerType == DEVICE_MOUSE_KEYBOARD)
            {
                if (mouseState.LeftButton == ButtonState.Pressed)
                {
                    return true;
                }
            }
            else if (playerControllerType == DEVICE_GAMEPAD)
            {
                if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Determines if the player is firing an area shot.
        /// Returns a value from -1 to 1. If -1 is returned, that
        /// means that the object height has been decremented. If
        /// 1 is returned, then an increment has been made.
        /// If 0 then no incrementing has been performed.
        /// </summary>

        public float GetAreaEffectKey()
        {
            // The keyboard returns fixed steps of 0.5 or -0.5, and E takes priority over
            // LeftShift.
            if (playerControllerType == DEVICE_MOUSE_KEYBOARD)
            {
                // Add an object above you.
                if (keyboardState.IsKeyDown(Keys.E))
                {
                    return 0.5f;
                }
                // Remove an object
                if (keyboardState.IsKeyDown(Keys.LeftShift))
                {
                    return -0.5f;
                }
            }
            else if (playerControllerType == DEVICE_GAMEPAD)
            {
                // Trigger values run 0 to 1, so the result stays within -1 to 1. The left trigger
                // wins when both are pulled.
                if (gamePadState.Triggers.Left > 0.0f)
                {
                    return -gamePadState.Triggers.Left;

                }
                if (gamePadState.Triggers.Right > 0.0f)
                {
                    return gamePadState.Triggers.Right;
                }
            }

            // No calls performed
            return 0;
        }
        /// <summary>
        /// Determines if the player is putting up a shield.
        /// Returns true if so.
        /// </summary>

        public bool GetShieldKey()
        {
            if (playerControllerType == DEVICE_MOUSE_KEYBOARD)
            {
                if (mouseState.RightButton == ButtonState.Pressed)
                {
                    return true;
                }
            }
            else if (playerControllerType == DEVICE_GAMEPAD)
            {
                if (gamePadState.Buttons.RightStick == ButtonState.Pressed)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Determines if the player has selected an element.
        /// Returns the element selected.
        /// </summary>
        public ElementalMode GetElementModeSwitching()
        {
            // This is edge-triggered: a mode is returned only on the call where a key goes down
            // after all were up, and NONE is returned while it stays held. Keys 1 to 4 and pad
            // buttons A, B, X, Y map to earth, fire, water and air.
            ElementalMode mode = ElementalMode.NONE;

            if (playerControllerType == DEVICE_MOUSE_KEYBOARD)
            {
                if (buttonReleased)
                {
                    // When several keys go down together, the lowest-numbered one wins and the
                    // rest are ignored until all are released.
                    if (keyboardState.IsKeyDown(Keys.D1))
                    {
                        mode = ElementalMode.EARTH_MODE;
                        buttonReleased = false;
                    }
                    else if (keyboardState.IsKeyDown(Keys.D2))
                    {
                        mode = ElementalMode.FIRE_MODE;
                        buttonReleased = false;
                    }
                    else if (keyboardState.IsKeyDown(Keys.D3))
                    {
                        mode = ElementalMode.WATER_MODE;
                        buttonReleased = false;
                    }
                    else if (keyboardState.IsKeyDown(Keys.D4))
                    {
                        mode = ElementalMode.AIR_MODE;
                        buttonReleased = false;
                    }
                }
                else
                {
                    // A new switch can register only when all four are up. Releasing one while
                    // another stays held does nothing.
                    if (keyboardState.IsKeyUp(Keys.D1) &&
                        keyboardState.IsKeyUp(Keys.D2) &&
                        keyboardState.IsKeyUp(Keys.D3) &&
                        keyboardState.IsKeyUp(Keys.D4))
                    {
                        buttonReleased = true;
                    }
                }
            }
            else if (playerControllerType == DEVICE_GAMEPAD)
            {
                if (buttonReleased)
                {
                    if (gamePadState.Buttons.A == ButtonState.Pressed)
                    {
                        mode = ElementalMode.EARTH_MODE;
                        buttonReleased = false;
                    }
                    else if (gamePadState.Buttons.B == ButtonState.Pressed)
                    {
                        mode = ElementalMode.FIRE_MODE;
                        buttonReleased = false;
                    }
                    else if (gamePadState.Buttons.X == ButtonState.Pressed)
                    {
                        mode = ElementalMode.WATER_MODE;
                        buttonReleased = false;
                    }
                    else if (gamePadState.Buttons.Y == ButtonState.Pressed)
                    {
                        mode = ElementalMode.AIR_MODE;
                        buttonReleased = false;
                    }
                }
                else
                {
                    if (gamePadState.Buttons.A == ButtonState.Released &&
                        gamePadState.Buttons.B == ButtonState.Released &&
                        gamePadState.Buttons.X == ButtonState.Released &&
                        gamePadState.Buttons.Y == ButtonState.Released)
                    {
                        buttonReleased = true;
                    }
                }
            }

            return mode;
        }
        /// <summary>
        /// Determines if the player is jumping.
        /// </summary>
        public bool GetJumpKey()
        {
            if (playerControllerType == DEVICE_MOUSE_KEYBOARD)
            {
                if (keyboardState.IsKeyDown(Keys.Space))
                {
                    return true;
                }
            }
            else if (playerControllerType == DEVICE_GAMEPAD)
            {
                if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Updating the different input devices. This is to determine
        /// if the player has performed any actions with the current input
        /// devices.
        /// </summary>
        public void UpdateControllers()
        {
            // Every getter reads only the states cached here, so call this once per frame before
            // any of them. Mouse and keyboard are read only for that device, and the pad only for
            // its own index.
            if (playerControllerType == DEVICE_MOUSE_KEYBOARD)
            {
                mouseState = Mouse.GetState();
                keyboardState = Keyboard.GetState();
            }
            if (playerControllerType == DEVICE_GAMEPAD)
            {
                gamePadState = GamePad.GetState(playerControllerIndex);
            }
        }
    }
}
