/*
 * Owns six particle systems, one for each pairing of solid, liquid or gas with a direct or area
 * attack, and fans calls out to them. The fields stay null until Initialize constructs them, so
 * Initialize must run before LoadContent, the attack methods, gravity, update or draw. LoadContent
 * sets particle counts, initializes each system and loads content only on request. Attack calls
 * pick one system by its ParticleType, while gravity, update and draw reach all six in a fixed
 * order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ElementalGame
{
    public class ParticleManager
    {
        /// <summary>
        /// These fields are public so callers can reach a single system directly; the DA trio
        /// serves DirectAttack and the AOE trio serves AreaAttack.
        /// </summary>
        public ParticleSystem solidDA;
        public ParticleSystem liquidDA;
        public ParticleSystem gasDA;

        public ParticleSystem solidAOE;
        public ParticleSystem liquidAOE;
        public ParticleSystem gasAOE;

        /// <summary>
        /// Leaves all six systems null; Initialize is the step that creates them.
        /// </summary>
        public ParticleManager()
        {
        }

        public void Initialize()
        {
            // Each system is built with the ParticleType value that DirectAttack and AreaAttack
            // later compare against to choose this same field.
            solidDA = new ParticleSystem(ParticleSystem.ParticleType.solidDA);
            liquidDA = new ParticleSystem(ParticleSystem.ParticleType.liquidDA);
            gasDA = new ParticleSystem(ParticleSystem.ParticleType.gasDA);
            solidAOE = new ParticleSystem(ParticleSystem.ParticleType.solidAOE);
            liquidAOE = new ParticleSystem(ParticleSystem.ParticleType.liquidAOE);
            gasAOE = new ParticleSystem(ParticleSystem.ParticleType.gasAOE);
        }

        public void LoadContent(GraphicsDeviceManager graphics, ContentManager content, bool loadAllContent)
        {
            // Each count is assigned before that system's Initialize call, so Initialize sees it:
            // direct-attack systems get 1000 particles and area systems get 100.
            solidDA.NParticles = 1000;
            solidDA.Initialize(graphics, content);
            liquidDA.NParticles = 1000;
            liquidDA.Initialize(graphics, content);
            gasDA.NParticles = 1000;
            gasDA.Initialize(graphics, content);
            solidAOE.NParticles = 100;
            solidAOE.Initialize(graphics, content);
            liquidAOE.NParticles = 100;
            liquidAOE.Initialize(graphics, content);
            gasAOE.NParticles = 100;
            gasAOE.Initialize(graphics, content);

            // With loadAllContent false, the six systems are still counted and initialized, but
            // none of their LoadContent runs.
            if (loadAllContent)
            {
                solidDA.LoadContent(graphics, content, true);
                gasDA.LoadContent(graphics, content, true);
                liquidDA.LoadContent(graphics, content, true);

                solidAOE.LoadContent(graphics, content, true);
                gasAOE.LoadContent(graphics, content, true);
                liquidAOE.LoadContent(graphics, content, true);
            }
        }

        /// <summary>
        /// Only the three DA types match; for example, gasAOE falls through every branch and no
        /// particles are emitted.
        /// </summary>
        public void DirectAttack(ParticleSystem.ParticleType type, Vector3 startPosition, Vector3 direction)
        {
            if (type == ParticleSystem.ParticleType.gasDA)
            {
                gasDA.DirectAttack(startPosition, direction);
            }
            else if (type == ParticleSystem.ParticleType.solidDA)
            {
                solidDA.DirectAttack(startPosition, direction);
            }
            else if (type == ParticleSystem.ParticleType.liquidDA)
            {
                liquidDA.DirectAttack(startPosition, direction);
            }
        }

        /// <summary>
        /// Works like DirectAttack for the AOE types; a DA type such as solidDA matches nothing and
        /// the call has no effect.
        /// </summary>
        public void AreaAttack(ParticleSystem.ParticleType type, Vector3 startPosition, Vector3 direction)
        {
            if (type == ParticleSystem.ParticleType.gasAOE)
            {
                gasAOE.AreaAttack(startPosition, direction);
            }
            else if (type == ParticleSystem.ParticleType.solidAOE)
            {
                solidAOE.AreaAttack(startPosition, direction);
            }
            else if (type == ParticleSystem.ParticleType.liquidAOE)
            {
                liquidAOE.AreaAttack(startPosition, direction);
            }
        }

        public void AddGravity()
        {
            solidDA.AddGravity();
            liquidDA.AddGravity();
            gasDA.AddGravity();
            solidAOE.AddGravity();
            liquidAOE.AddGravity();
            gasAOE.AddGravity();
        }

        public void RemoveGravity()
        {
            solidDA.RemoveGravity();
            liquidDA.RemoveGravity();
            gasDA.RemoveGravity();
            solidAOE.RemoveGravity();
            liquidAOE.RemoveGravity();
            gasAOE.RemoveGravity();
        }

        /// <summary>
        /// Every system advances by the same dt against the same object library, direct-attack
        /// systems first.
        /// </summary>
        public void UpdatePosition(ObjectLibrary objectLibrary, float dt)
        {
            solidDA.Update(objectLibrary, dt);
            liquidDA.Update(objectLibrary, dt);
            gasDA.Update(objectLibrary, dt);

            solidAOE.Update(objectLibrary, dt);
            liquidAOE.Update(objectLibrary, dt);
            gasAOE.Update(objectLibrary, dt);
        }

        public void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
        {
            solidDA.Draw(graphicsDevice, matrixModelView, matrixProjection);
            liquidDA.Draw(graphicsDevice, matrixModelView, matrixProjection);
            gasDA.Draw(graphicsDevice, matrixModelView, matrixProjection);

            solidAOE.Draw(graphicsDevice, matrixModelView, matrixProjection);
            liquidAOE.Draw(graphicsDevice, matrixModelView, matrixProjection);
            gasAOE.Draw(graphicsDevice, matrixModelView, matrixProjection);
        }
    }
}
