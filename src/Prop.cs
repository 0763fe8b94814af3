/*
 * Scene object that places its mass at the origin with its reference point there too, loads no
 * content of its own, and passes drawing, forces and updates straight to GameObject.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ElementalGame
{
    public class Prop : GameObject
    {
         public Prop()
        {
           mass = new Mass(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
        }

         public override void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
         {
             base.Draw(graphicsDevice, matrixModelView, matrixProjection);
         }

         public override void LoadContent(GraphicsDeviceManager graphics, ContentManager content)
         {
         }

         public override void addForce(Vector3 force)
         {
             base.addForce(force);
         }

         public override void Update(float time)
         {
             base.Update(time);
         }
    }
}
