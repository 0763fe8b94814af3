/*
 * Draws split-screen frames: for each viewport it builds that player's camera, draws the world
 * without the player's own model, then draws the player's HUD with a SpriteBatch. Render states
 * are restored after each HUD, so the next viewport's 3D pass draws with depth testing and wrapped
 * textures.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ElementalGame
{
    public class Renderer
    {

        private Matrix matrixModelView;
        public Matrix matrixProjection;



        public Renderer()
        {
      

        }

        /// <summary>
        /// SpriteBatch changes depth, blend and sampler state for 2D drawing; this puts back the
        /// state the 3D pass expects, with culling off and sampler 0 set to wrap.
        /// </summary>
        public void DisableSpriteBatches(GraphicsDevice graphicsDevice)
        {

            graphicsDevice.RenderState.CullMode = CullMode.None;
            graphicsDevice.RenderState.DepthBufferEnable = true;
            graphicsDevice.RenderState.AlphaBlendEnable = false;
            graphicsDevice.RenderState.AlphaTestEnable = false;
            graphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Wrap;
            graphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Wrap;
        }

        public void Draw(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch, ObjectLibrary objectLibrary, List<Viewport> viewportList, int numberPlayers)
        {

    
            // Viewport i shows human i, so humans must have at least as many entries as
            // viewportList; a dead player's viewport is skipped without being cleared.
            for (int i = 0; i < viewportList.Count; i++)
            {
                if (objectLibrary.humans[i].IsAlive() == false)
                    continue;

                graphicsDevice.Viewport = viewportList[i];

                // Each of up to four viewports clears to its own colour; indices above 3 are not
                // cleared.
                switch(i)
                {
                    case 0:
                        graphicsDevice.Clear(Color.CornflowerBlue);
                        break;

                    case 1:
                        graphicsDevice.Clear(Color.White);
                        break;

                    case 2:
                        graphicsDevice.Clear(Color.Red);
                        break;

                    case 3:
                        graphicsDevice.Clear(Color.Green);
                        break;
                }

             


                // The camera sits at the player's position, looking toward its reference point,
                // with the player's up vector.
                matrixModelView = Matrix.CreateLookAt(objectLibrary.humans[i].mass.currentPosition, objectLibrary.humans[i].mass.referencePosition,
                    objectLibrary.humans[i].mass.upVector.GetVector());
                
         
                // A 45-degree field of view with this viewport's aspect ratio (a 640x360 viewport
                // gives 640/360, about 1.78), a near plane of 0.3 and a far plane of 100000.
                matrixProjection = Matrix.CreatePerspectiveFieldOfView((float)Math.PI / 4, 
                    (float)viewportList[i].Width / viewportList[i].Height, 0.3f, 100000);

                objectLibrary.Draw(graphicsDevice, matrixModelView, matrixProjection, i);                

                spriteBatch.Begin();

                

                objectLibrary.humans[i].HUD.Draw(spriteBatch);

               
                
                spriteBatch.End();

                // Must follow End, so the next viewport's world is not drawn with sprite state.
                DisableSpriteBatches(graphicsDevice);
               
            }
        }
    }
}
