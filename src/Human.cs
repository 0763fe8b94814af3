/*
 * Runs a locally controlled player: each Update polls a gamepad and a keyboard controller and
 * turns their input into turning, walking, strafing, terrain shaping, element attacks, shields and
 * element toggles, then refreshes the player's heads-up display. All input passes through the
 * shared controllerInput struct, which Update fills per device unless manualOverride is set, so
 * other code can drive the player by writing to it. LoadContent marks the player as connected and
 * loads its model, and Draw renders it from the orientation held in mass. Manna regenerates on a
 * frame counter, and each ability that spends it checks the balance first.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ElementalGame
{
    public class Human : Player
    {
        /// <summary>
        /// Read on pass 0 of Update, while pcController is read on pass 1; both are public, and
        /// Update does nothing at all while either is null.
        /// </summary>
        public GameController xboxController = new GameController();
        public GameController pcController = new GameController();
        /// <summary>
        /// Holds the three displays created in the constructor; Update writes health, manna and the
        /// element list into it each frame, and Renderer draws it over this player's viewport.
        /// </summary>
        public HeadsUpDisplay HUD = new HeadsUpDisplay();

        public Viewport viewport;

        /// <summary>
        /// Multiplies the motion input: a full push of 1 moves 3 units per pass, and with both
        /// devices held the two passes add up to 6.
        /// </summary>
        private float playerSpeed = 3f;

        /// <summary>
        /// Handles returned by the HUD when each display is added, kept so that Update can target
        /// the same display later.
        /// </summary>
        private int hudHealthIndex;
        private int hudMannaIndex;
        private int hudElementIndex;

        /// <summary>
        /// False until LoadContent runs; ObjectLibrary.Draw skips humans that are not connected.
        /// </summary>
        public bool isConnected = false;

        int playerIndex;
        /// <summary>
        /// When true, the vertical look axis goes to mass.Rotate unchanged; when false, it is
        /// negated.
        /// </summary>
        public bool controlsInverted = true;

        /// <summary>
        /// Input for the current pass; as a mutable struct held in a field, writes through
        /// h.controllerInput change this player's copy directly.
        /// </summary>
        public ControllerInput controllerInput = new ControllerInput();

        public Human(int playerNumber)
        {
            playerIndex = playerNumber;
            // Starts at the default player height, with the reference point one unit along +Z, so
            // the initial look direction is +Z.
            mass = new Mass(new Vector3(0, DEFAULT_PLAYER_HEIGHT, 0), new Vector3(0, DEFAULT_PLAYER_HEIGHT, 1));

            isConnected = false;
            // The health and manna gauges sit at heights 150 and 100 and the element text at 50,
            // all at x 50; the returned indices are passed back to UpdateValue and UpdateText.
            hudHealthIndex = HUD.AddValueDisplay("Health", 100, new Vector2(50, 150), 10, 10, Color.Blue);
            hudMannaIndex = HUD.AddValueDisplay("Manna", 100, new Vector2(50, 100), 10, 10, Color.Blue);
            hudElementIndex = HUD.AddTextDisplay("No element", new Vector2(50, 50), 10, 10, Color.White);

            // Leaves the player reading its own devices; other code sets this to true and fills
            // controllerInput to drive the player instead.
            controllerInput.manualOverride = false;
        }

        /// <summary>
        /// One pass's worth of player input: look and move axes, area-effect strength, attack and
        /// shield buttons, and an element toggle request.
        /// </summary>
        public struct ControllerInput
        {
            public Vector2 playerRotation;
            public Vector2 playerMotion;
            public float elementUse;
            public bool directAttack;
            public bool shieldAttack;
            public GameController.ElementalMode modeSwitch;
            public bool manualOverride;
        }

        public override void LoadContent(GraphicsDeviceManager graphics, ContentManager content)
        {
            // Marks the player as present, so ObjectLibrary.Draw will draw it for the other
            // viewers.
            isConnected = true;
            model = content.Load<Model>("_models/septaSoul");
            effect = content.Load<Effect>("Shaders/ConsolidatedShaders");
            textureList.Add(content.Load<Texture2D>("_textures/cloakGrey"));
        }

        public override void Update(ObjectLibrary objectLibrary)
        {
            // Returns before regeneration or any input is handled, so a null controller freezes
            // the player entirely.
            if (xboxController == null || pcController == null)
                return;

            float rotation_rate = 0.05f;

            // Both devices are refreshed every frame, including while manual override is on.
            xboxController.UpdateControllers();
            pcController.UpdateControllers();

            // time counts up once per update and resets when it equals MANNA_INCREMENT_RATE, so
            // one manna point is added every MANNA_INCREMENT_RATE + 1 updates; with a rate of 2,
            // time goes 0, 1, 2, then resets and adds one.
            if (time == MANNA_INCREMENT_RATE)
            {
                time = 0;
                ChangeManna(1);
            }
            else
                time++;

            // Pass 0 applies gamepad input and pass 1 applies keyboard input, so both devices can
            // act in the same frame and their movements add together. With manualOverride set,
            // the injected input is applied on one pass only.
            for (int i = 0; i < (controllerInput.manualOverride ? 1 : 2); i++)
            {


                // Under manual override the struct is neither cleared nor reread, so injected
                // values act again on every Update until the caller changes them.
                if (!controllerInput.manualOverride)
                {
                    // Cleared first, so a device that reports nothing cannot reuse the previous
                    // pass's values.
                    controllerInput.playerRotation = Vector2.Zero;
                    controllerInput.playerMotion = Vector2.Zero;
                    controllerInput.elementUse = 0;
                    controllerInput.directAttack = false;
                    controllerInput.shieldAttack = false;
                    controllerInput.modeSwitch = GameController.ElementalMode.NONE;


                    if (i == 0)
                    {
                        controllerInput.playerRotation = xboxController.GetObjectRotation();
                        controllerInput.playerMotion = xboxController.GetObjectMotion();
                        controllerInput.elementUse = xboxController.GetAreaEffectKey();
                        controllerInput.directAttack = xboxController.GetDirectAttackKey();
                        controllerInput.shieldAttack = xboxController.GetShieldKey();
                        controllerInput.modeSwitch = xboxController.GetElementModeSwitching();
                    }

                    if (i == 1)
                    {
                        controllerInput.playerRotation = pcController.GetObjectRotation();
                        controllerInput.playerMotion = pcController.GetObjectMotion();
                        controllerInput.elementUse = pcController.GetAreaEffectKey();
                        controllerInput.directAttack = pcController.GetDirectAttackKey();
                        controllerInput.shieldAttack = pcController.GetShieldKey();
                        controllerInput.modeSwitch = pcController.GetElementModeSwitching();
                    }
                   
                }


                // The Y axis drives the first angle and X the second, each scaled by
                // rotation_rate; a full push of 1 turns by 0.05 per pass.
                if (controllerInput.playerRotation != Vector2.Zero)
                {
                    if (controlsInverted)
                    {
                        mass.Rotate(controllerInput.playerRotation.Y * rotation_rate, controllerInput.playerRotation.X * rotation_rate);
                    }
                    else
                    {
                        mass.Rotate( - controllerInput.playerRotation.Y * rotation_rate, controllerInput.playerRotation.X * rotation_rate);
                    }

                }

                if (controllerInput.playerMotion != Vector2.Zero)
                {
                    // Y goes to MovePlayer and X to Strafe, both multiplied by playerSpeed; a half
                    // push of 0.5 gives 1.5.
                    mass.MovePlayer(controllerInput.playerMotion.Y * playerSpeed);
                    mass.Strafe(controllerInput.playerMotion.X * playerSpeed);
                }

                // Only earth mode acts on the area-effect input: once manna is above 1,
                // AREA_MANNA_COST is taken and the raw input value goes to Terrain.ModifyTerrain
                // together with this player.
                if (controllerInput.elementUse != 0)
                {
                    if (earthElementSelected)
                    {
                        if (manna > 1)
                        {
                            ChangeManna(-AREA_MANNA_COST);
                            objectLibrary.terrain.ModifyTerrain(controllerInput.elementUse, this);
                        }

                    }
                }

                if (controllerInput.directAttack)
                {
                    // Earth takes precedence when both earth and water are on, and air and fire
                    // have no direct attack here.
                    if (earthElementSelected && manna > 1)
                    {
                        ChangeManna(-DIRECT_MANNA_COST);
                        // GetVector returns a unit vector, so the projectile starts 15 units ahead
                        // of the player and is launched along the look direction.
                        objectLibrary.elementManager.DirectAttack(ParticleSystem.ParticleType.earth, mass.currentPosition + 15 * mass.normalVector.GetVector(), mass.normalVector.GetVector());
                    }
                    else if (waterElementSelected && manna > 1)
                    {
                        ChangeManna(-DIRECT_MANNA_COST);
                        objectLibrary.elementManager.DirectAttack(ParticleSystem.ParticleType.water, mass.currentPosition + 15 * mass.normalVector.GetVector(), mass.normalVector.GetVector());
                    }
                }

                // The shield follows lastModeSelected, the element most recently toggled; if that
                // toggle turned an element off, NONE drops any active shield.
                if (controllerInput.shieldAttack)
                {
                    switch (lastModeSelected)
                    {
                        case ElementalMode.AIR_MODE: activeShield = ShieldType.AIR_SHIELD; break;
                        case ElementalMode.EARTH_MODE: activeShield = ShieldType.EARTH_SHIELD; break;
                        case ElementalMode.FIRE_MODE: activeShield = ShieldType.FIRE_SHIELD; break;
                        case ElementalMode.NONE: activeShield = ShieldType.NO_SHIELD; break;
                        case ElementalMode.WATER_MODE: activeShield = ShieldType.WATER_SHIELD; break;
                    }
                }

                // Each request toggles one element flag, so several elements can be on at once.
                // lastModeSelected records the element just turned on, or NONE when one is turned
                // off even if others remain on; turning earth on, then water on, then water off
                // leaves earth selected but lastModeSelected at NONE.
                if (controllerInput.modeSwitch != GameController.ElementalMode.NONE)
                {
                    switch (controllerInput.modeSwitch)
                    {
                        case GameController.ElementalMode.AIR_MODE:
                            airElementSelected = !airElementSelected;
                            if (airElementSelected)
                            {
                                lastModeSelected = ElementalMode.AIR_MODE;
                            }
                            else
                            {
                                lastModeSelected = ElementalMode.NONE;
                            }
                            break;

                        case GameController.ElementalMode.EARTH_MODE:
                            earthElementSelected = !earthElementSelected;
                            if (earthElementSelected)
                            {
                                lastModeSelected = ElementalMode.EARTH_MODE;
                            }
                            else
                            {
                                lastModeSelected = ElementalMode.NONE;
                            }
                            break;

                        case GameController.ElementalMode.FIRE_MODE:
                            fireElementSelected = !fireElementSelected;
                            if (fireElementSelected)
                            {
                                lastModeSelected = ElementalMode.FIRE_MODE;
                            }
                            else
                            {
                                lastModeSelected = ElementalMode.NONE;
                            }
                            break;

                        case GameController.ElementalMode.WATER_MODE:
                            waterElementSelected = !waterElementSelected;
                            if (waterElementSelected)
                            {
                                lastModeSelected = ElementalMode.WATER_MODE;
                            }
                            else
                            {
                                lastModeSelected = ElementalMode.NONE;
                            }
                            break;
                    }
                }
            }

            // The collision sphere follows the position reached after all passes.
            boundingSphere.Center = mass.currentPosition;
            HUD.UpdateValue(hudHealthIndex, health);
            HUD.UpdateValue(hudMannaIndex, manna);
            // Builds a label such as "Selected: Earth Water" from the flags in a fixed order; with
            // nothing selected it stays "Selected:", and air shows as Wind.
            String elementString = "Selected:";

            if (airElementSelected)
                elementString += " Wind";

            if (earthElementSelected)
                elementString += " Earth";

            if (fireElementSelected)
                elementString += " Fire";

            if (waterElementSelected)
                elementString += " Water";

            HUD.UpdateText(hudElementIndex, elementString);
        }

        // Draw human model
        public override void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
        {
            // Dead players draw nothing.
            if (IsAlive() == false)
                return;

            // World matrix: scale, tilt about X by zenith minus pi/2, turn about Y by azimuth,
            // then move to the position; a level look direction with zenith pi/2 gives no tilt.
            matrix = Matrix.CreateScale(mass.scale)
                   * Matrix.CreateRotationX((float)(mass.normalVector.zenith - Math.PI / 2))
                   * Matrix.CreateRotationY(mass.normalVector.azimuth)
                   * Matrix.CreateTranslation(mass.currentPosition);

            // iterate through mesh data of model. Set shader values
            foreach (ModelMesh mesh in model.Meshes)
            {
                // Each mesh effect is treated as a BasicEffect here, and this loop variable hides
                // the effect field loaded in LoadContent.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.Projection = matrixProjection;
                    effect.View = matrixModelView;
                    effect.World = matrix;
                    // playerColor, from the base class, tints every part of the model.
                    effect.DiffuseColor = playerColor;
                }

                mesh.Draw();
            }




        }
    }

}
