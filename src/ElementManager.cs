/*
 * Holds three particle systems, one per element, and forwards each load, update, draw and gravity
 * call to all of them, so callers can drive them as one unit. DirectAttack chooses a system by
 * element type and hands the start position and direction to it, which is how earth and water
 * attacks reach their own system.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ElementalGame
{
    public class ElementManager
    {
        /// <summary>
        /// All three are created in the constructor, so they are non-null from construction on;
        /// each one is built with a different constructor argument.
        /// </summary>
        public ParticleSystem earth, water, air;

        public ElementManager()
        {
            earth = new ParticleSystem(1100);
            water = new ParticleSystem(100);
            air = new ParticleSystem(1);
        }

        /// <summary>
        /// Each system receives its particle type here rather than in the constructor, so a system
        /// that skips LoadContent has no type set by this class.
        /// </summary>
        public void LoadContent(GraphicsDeviceManager graphics, ContentManager content)
        {
            earth.LoadContent(graphics, content, ParticleSystem.ParticleType.earth);
            air.LoadContent(graphics, content, ParticleSystem.ParticleType.air);
            water.LoadContent(graphics, content, ParticleSystem.ParticleType.water);
        }

        public void DirectAttack(ParticleSystem.ParticleType type, Vector3 startPosition, Vector3 direction)
        {
            if (type == ParticleSystem.ParticleType.air)
            {
            }
            else if (type == ParticleSystem.ParticleType.earth)
            {
                earth.DirectAttack(startPosition, direction);
            }
            else if (type == ParticleSystem.ParticleType.water)
            {
                water.DirectAttack(startPosition, direction);
            }
        }

        public void Update()
        {
            earth.Update();
            water.Update();
            air.Update();
        }

        public void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
        {
            earth.Draw(graphicsDevice, matrixModelView, matrixProjection);
            water.Draw(graphicsDevice, matrixModelView, matrixProjection);
            air.Draw(graphicsDevice, matrixModelView, matrixProjection);
        }

        /// <summary>
        /// Kept apart from Update, so the caller decides when gravity is applied relative to the
        /// update step.
        /// </summary>
        public void ApplyGravity()
        {
            earth.ApplyGravity();
            water.ApplyGravity();
            air.ApplyGravity();
        }
    }
}
