using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ElementalGame
{
    public class Player : GameObject
    {
        // Keeps track of the different costs appropriated for attacking.
        public const int DEFAULT_PLAYER_HEIGHT = 40;
        protected const int DIRECT_MANNA_COST = 1;
        protected const int AREA_MANNA_COST = 1;

        protected int MANNA_INCREMENT_RATE = 10;

        /// <summary>
        /// Defines the different elemental modes the player can switch to.
        /// </summary>
        public enum ElementalMode
        {
            /// <summary>
            /// The numbers match GameController.ElementalMode and ShieldType, so the same number
            /// names the same element in all three enums.
            /// </summary>
            EARTH_MODE = 0,
            FIRE_MODE = 1,
            WATER_MODE = 2,
            AIR_MODE = 3,
            NONE = 4
        }
        public int health;
        public int manna;

        // Select elements
        public bool fireElementSelected;
        public bool waterElementSelected;
        public bool earthElementSelected;
        public bool airElementSelected;

        // For player body and color
        public ParticleSystem playerEarth;
        public ParticleSystem playerWater;
        public ParticleSystem playerAir;

        protected int time = 0; // Player animation counter
        public ElementalMode lastModeSelected = ElementalMode.NONE;
        public enum ShieldType
        {
            EARTH_SHIELD = 0,
            FIRE_SHIELD = 1,
            WATER_SHIELD = 2,
            AIR_SHIELD = 3,
            NO_SHIELD = 4
        }
        public ShieldType activeShield;
        public Vector3 playerColor = new Vector3();


        /// <summary>
        /// Health and manna start at 0, so IsAlive is false until ChangeHealth adds a positive
        /// amount.
        /// </summary>
        public Player() : base()
        {
            // Setup the player mass to be 40 feet above the world.
            mass = new Mass(new Vector3(10, DEFAULT_PLAYER_HEIGHT, 10), new Vector3(10, DEFAULT_PLAYER_HEIGHT, 11));
            mass.velocity = new Vector3(0, 0f, 0);

            boundingSphere.Center = new Vector3(10, 20, 10);

            // Setup health and manna
            health = 0;
            manna = 0;

            boundingSphere.Radius = 10;

            activeShield = ShieldType.NO_SHIELD;

            playerColor = new Vector3(100, 100, 100);

            time = 0;
        }
        /// <summary>
        /// Determines if how much to add or decrease to manna.
        /// </summary>
        public void ChangeManna(int diff)
        {
            // Manna is clamped to 0 to 100. For example, 95 with diff 10 becomes 100, and 3 with
            // diff -5 becomes 0. Writing the public field directly skips this clamp.
            manna += diff;

            if (manna < 0)
            {
                manna = 0;
            }
            else if (manna > 100)
            {
                manna = 100;
            }
        }
        /// <summary>
        /// Determines if how much to add or decrease to health.
        /// </summary>
        public void ChangeHealth(int diff)
        {
            // Uses the same 0 to 100 clamp as manna. A hit larger than the remaining health leaves
            // exactly 0, which IsAlive reports as dead.
            health += diff;

            if (health < 0)
            {
                health = 0;
            }
            else if (health > 100)
            {
                health = 100;
            }
        }
        /// <summary>
        /// Sets the shield type.
        /// </summary>
        public void SetShield(ShieldType shield)
        {
            activeShield = shield;
        }
        /// <summary>
        /// Determines if the player is alive.
        /// Returns true if the player has
        /// health greater than 0.
        /// </summary>
        public bool IsAlive()
        {
            if (health > 0)
                return true;

            return false;
        }

        public virtual void Update(ObjectLibrary objectLibrary)
        {

        }

        public override void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
        {
            base.Draw(graphicsDevice, matrixModelView, matrixProjection);
        }

    }
}
