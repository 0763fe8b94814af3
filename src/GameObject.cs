#region File Description
//-----------------------------------------------------------------------------
// GameObject.cs
//
// Class for Games Fall Program.  This is a general class for game objects - i.e. it
// centralizes the Update() and Draw() methods and publishes the bounding sphere for 
// general collision detection for the Character, Terrain and SuperObject classes.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion 
namespace ElementalGame
{
    /// <summary>
    /// Base for drawable world objects; every virtual member is an empty default meant to be
    /// overridden.
    /// </summary>
    public class GameObject
    {
        public Model model;
        public Effect effect;
        public BasicEffect basicEffect;
        public bool enableShader2;
        public Matrix matrix = new Matrix();
        /// <summary>
        /// Starts empty; content loading is expected to fill it.
        /// </summary>
        public List<Texture2D> textureList = new List<Texture2D>();
        /// <summary>
        /// Published for general collision tests; nothing here keeps it in step with the mass
        /// position.
        /// </summary>
        public BoundingSphere boundingSphere;
        public uint id;
        /// <summary>
        /// Movement, rotation and strafing all go through this; it must be assigned before any of
        /// those methods run, or they throw.
        /// </summary>
        public Mass mass;

        /// <summary>
        /// This is a placeholder initialization method.
        /// </summary>
        public virtual void Initialize(GraphicsDeviceManager graphics, ContentManager content)
        {
            // The null argument means no effect pool is shared; this is the fallback drawer used
            // when the adapter lacks Shader Model 2.0.
            basicEffect = new BasicEffect(graphics.GraphicsDevice, null);
        }

        /// <summary>
        /// This is a place holder load content method.
        /// </summary>
        public virtual void LoadContent(GraphicsDeviceManager graphics, ContentManager content)
        {

        }

        /// <summary>
        /// This is a placeholder draw method.
        /// </summary>
        /// <param name="matrixModelView">The model view matrix</param>
        /// <param name="matrixProjection">The projection matrix</param>
        public virtual void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
        {
            
        }

        /// <summary>
        /// This is a placeholder udpate routine.
        /// </summary>
        public virtual void Update()
        {

        }

        /// <summary>
        /// This is a placeholder udpate routine.
        /// </summary>
        public virtual void Update(float time)
        {

        }

        /// <summary>
        /// This method will move the object side to side.
        /// </summary>
        /// <param name="dx">Amount to slide.</param>
        public void Strafe(float dx)
        {
            mass.Strafe(dx);
        }
        /// <summary>
        /// Empty on the base class, so forces added to a plain GameObject are dropped; subclasses
        /// override it to react.
        /// </summary>
        public virtual void addForce(Vector3 force)
        {

        }
        /// <summary>
        /// This method will move the object up or down.
        /// </summary>
        /// <param name="du">Amount to slide.</param>
        public void MoveUp(float du)
        {
            mass.MoveUp(du);
        }

        /// <summary>
        /// This method will move the object forward or backward.
        /// </summary>
        /// <param name="dn">Amount to slide.</param>
        public void Move(float dn)
        {
            mass.Move(dn);
        }

        /// <summary>
        /// This method will rotate the camera looking position.
        /// </summary>
        /// <param name="dLat">Amount to twist in looking position.</param>
        /// <param name="dLong">Amount to turn in looking position.</param>
        public void Rotate(float dLat, float dLong)
        {
            mass.Rotate(dLat, dLong);
        }

        /// <summary>
        /// Does nothing and is not virtual, so subclasses cannot override it; callers that need
        /// collision forces should use addForce.
        /// </summary>
        public void applyForce(Vector3 collidingForce)
        {
        }
    }
}
