/*
 * Sky backdrop: a model scaled by 256, centred over the terrain's collision map and drawn with
 * full white ambient light; Update does nothing. LoadContent takes the collision-map size, so the
 * caller needs that size before it can place the sky.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    public class SkySphere : GameObject
    {
        public SkySphere()
        {
            mass = new Mass(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
            mass.scale = 256.0f;
        }

        public void LoadContent(GraphicsDeviceManager graphics, ContentManager content, int collisionMapSize)
        {
            model = content.Load<Model>("_models/skySphere");
            textureList.Add(content.Load<Texture2D>("_textures/skyTex"));
            effect = content.Load<Effect>("Shaders/ConsolidatedShaders");
            // Centres the sky in X and Z; for example, a map size of 1024 puts it at (512, 0,
            // 512). Integer division drops the half for odd sizes.
            mass.currentPosition = new Vector3(collisionMapSize / 2, 0, collisionMapSize / 2);
        }

        public override void Update()
        {

        }

        public override void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
        {
            // Scale first, then translation, then a rotation about the world Y axis by the
            // azimuth; because the rotation comes last, it turns about the world origin.
            matrix = Matrix.CreateScale(mass.scale) * Matrix.CreateTranslation(mass.currentPosition) * Matrix.CreateRotationY(mass.normalVector.azimuth);

            foreach (ModelMesh mesh in model.Meshes)
            {
                // The foreach casts each mesh effect to BasicEffect, so a model whose meshes use
                // other effect types throws here.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.AmbientLightColor = new Vector3(1.0f, 1.0f, 1.0f);
                    effect.View = matrixModelView;
                    effect.Projection = matrixProjection;
                    effect.World = matrix;
                }
                mesh.Draw();
            }
        }
    }
}
