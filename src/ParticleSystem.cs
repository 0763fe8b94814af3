/*
 * Pools projectile particles for one element: all start in staticParticles, and DirectAttack moves
 * the last one into dynamicParticles with a start position and a direction. Only dynamic particles
 * are updated, pulled by gravity and drawn, each with one shared boulder model. LoadContent must
 * run before Draw, which reads the effect and both textures it loads. ENABLE_BASIC_SHADERS chooses
 * between BasicEffect drawing and the custom effect in both methods.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ElementalGame
{
    public class ParticleSystem
    {

        private Model model;
        private List<Texture2D> textureList;
        public float adhesion;
        Effect effect;
        Matrix matrix;

        /// <summary>
        /// The fixed seed makes the wave-radius flicker repeat the same sequence on every run.
        /// </summary>
        private Random randomFlame = new Random(3);

        /// <summary>
        /// Chooses the texture set loaded in LoadContent.
        /// </summary>
        public enum ParticleType { earth, water, air };

        public List<Particle> staticParticles = new List<Particle>();
        public List<Particle> dynamicParticles = new List<Particle>();
        /// <summary>
        /// Builds NParticles idle particles with ids 0 to NParticles - 1, laid out diagonally, so
        /// particle 3 sits at (13, 10, 13); zero gives an empty pool.
        /// </summary>
        public ParticleSystem(int NParticles)
        {
            textureList = new List<Texture2D>();

            for (int i = 0; i < NParticles; i++)
            {
                Particle particleTemp = new Particle();
                particleTemp.id = (uint)i;

                particleTemp.mass.currentPosition = new Vector3(10 + i, 10, 10+i);
                particleTemp.mass.scale = 1;

                staticParticles.Add(particleTemp);
            }
        }


        public void LoadContent(GraphicsDeviceManager graphics, ContentManager content, ParticleType element)
        {
            model = content.Load<Model>("_models/boulder");
            effect = content.Load<Effect>("Shaders/ConsolidatedShaders");


            // Index 0 is the surface texture used by the BasicEffect path and index 1 is the flame
            // map bound to the custom effect; air and earth load the same pair.
            if (element == ParticleType.air)
            {
                textureList.Add(content.Load<Texture2D>("_textures/BoulderTexture"));
                textureList.Add(content.Load<Texture2D>("_textures/Flame"));
            }

            else if (element == ParticleType.earth)
            {
                textureList.Add(content.Load<Texture2D>("_textures/BoulderTexture"));
                textureList.Add(content.Load<Texture2D>("_textures/Flame"));
            }

            else if (element == ParticleType.water)
            {
                textureList.Add(content.Load<Texture2D>("_textures/Water"));
                textureList.Add(content.Load<Texture2D>("_textures/Flame"));
            }


            // When basic shaders are disabled, the custom effect is assigned to the model
            if (ElementalGame.ENABLE_BASIC_SHADERS == false)
            {
                // iterate through model meshes, set effects for each mesh
                foreach (ModelMesh mesh in model.Meshes)
                {
                    // Every part of every mesh now uses the custom effect, so Draw can select its
                    // technique by name.
                    for (int g = 0; g < mesh.MeshParts.Count; g++)
                    {
                        // tell the effect of the correct mesh part to handle particulars for current mesh part
                        mesh.MeshParts[g].Effect = effect;
                    }
                }
            }
        }

        public void DirectAttack(Vector3 startPosition, Vector3 direction)
        {
            // With the pool used up, the attack does nothing.
            if (staticParticles.Count == 0)
            {
                return;
            }

            Particle p = staticParticles[staticParticles.Count - 1];
            // Because Vector3 is a value type and is normalised only afterwards, velocity keeps
            // the caller's length while the orientation uses the unit vector; Human passes a unit
            // vector, so the two match there.
            p.mass.velocity = direction;
            p.mass.currentPosition = startPosition;
            direction.Normalize();
            p.mass.normalVector = new PolarVector(direction);
            p.isMoving = true;

            dynamicParticles.Add(p);
            staticParticles.Remove(p);

        }


        /// <summary>
        /// Idle particles are not updated.
        /// </summary>
        public void Update()
        {
            foreach (Particle p in dynamicParticles)
            {
                p.Update();
            }
        }


        public void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
        {

            // These shared parameters are set once per call; in the custom path the wave radius of
            // 10 is replaced for each particle.
            effect.Parameters["boulderRichtor"].SetValue(5.0f);
            effect.Parameters["boulderFlameMap"].SetValue(textureList[1]);
            effect.Parameters["boulderWaveRadius"].SetValue(10);

            foreach (Particle p in dynamicParticles)
            {
                // Particles are scaled and placed but not rotated; their direction reaches the
                // shader through boulderLookVector instead.
                matrix = Matrix.CreateScale(p.mass.scale)
                * Matrix.CreateTranslation(p.mass.currentPosition);

                // If basic shaders are enabled, use BasicEffects and draw particles directly
                if (ElementalGame.ENABLE_BASIC_SHADERS == true)
                {
                    
                    // iterate through mesh data of model. Set shader values
                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        // iterate through that mesh's effects, changing values as necessary
                        foreach (BasicEffect basicEffect in mesh.Effects)
                        {
                            basicEffect.Projection = matrixProjection;
                            basicEffect.View = matrixModelView;
                            basicEffect.World = matrix;
                            basicEffect.Texture = textureList[0];
                            basicEffect.TextureEnabled = true;
                        }
                        // draw the mesh
                        mesh.Draw();

                    }

                }

                // Otherwise, set the custom shader parameters
                else
                {
                    // A fresh radius in [0, 20) for each particle in each frame produces the
                    // flicker.
                    effect.Parameters["boulderWaveRadius"].SetValue(20 * (float)randomFlame.NextDouble());

                    effect.Parameters["boulderxWorldViewProjection"].SetValue(matrix * matrixModelView * matrixProjection);

                    effect.Parameters["boulderPlayerPosition"].SetValue(p.mass.currentPosition);
                    // A w of 0 marks the look vector as a direction rather than a point.
                    effect.Parameters["boulderLookVector"].SetValue(new Vector4(p.mass.normalVector.GetVector(), 0));
                    effect.Parameters["boulderIsMoving"].SetValue(p.isMoving);
                    // iterate through mesh data of model. Set shader values
                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        // iterate through that mesh's effects, changing values as necessary
                        foreach (Effect meshEffect in mesh.Effects)
                        {
                            // The technique is set on each mesh effect, which LoadContent made the
                            // shared custom effect.
                            meshEffect.CurrentTechnique = effect.Techniques["NormalBoulder"];
                        }
                        // draw the mesh
                        mesh.Draw();
                    }
                }
            }
        }


        public void ApplyGravity()
        {
            // Only launched particles fall.
            foreach (Particle particle in dynamicParticles)
            {
                particle.mass.ApplyGravity();
            }
        }

    }
}
