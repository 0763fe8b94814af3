/*
 * A particle is a game object with a mass and a bounding sphere whose centre follows the mass
 * position. Update advances the position by velocity times moveSpeed only while isMoving is set.
 * It also keeps the sphere centre in step, so sphere contact tests see the new position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ElementalGame
{
    public class Particle : GameObject
    {
        public enum State
        {
            Solid = 0,
            Liquid,
            Gas,
        }

        public bool isChanging;
        public bool isMoving = false;
        public float moveTime = 0;
        public float moveSpeed = 1;
        public float boundSphereRadius = 1;

        public Particle()
        {
            mass = new Mass( new Vector3 (0,0,0 ),new Vector3 (0,0,0 ));
            boundingSphere.Center = mass.currentPosition;
            boundingSphere.Radius = boundSphereRadius;
        }

        public Particle( float x, float y, float z)
        {
            mass = new Mass(new Vector3(x, y, z), new Vector3(x, y, z+1));
            boundingSphere.Center = mass.currentPosition;
            boundingSphere.Radius = boundSphereRadius;

            // Only this constructor sets the scale to 5.
            mass.scale = 5;
        }

        public void GetState()
        {
        }

        public void Draw()
        {
        }

        /// <summary>
        /// lastPosition keeps the position from before this step. With velocity (1, 0, 2) and
        /// moveSpeed 3, a step adds (3, 0, 6).
        /// </summary>
        public override void Update()
        {
            if (isMoving)
            {
                mass.lastPosition = mass.currentPosition;
                mass.currentPosition = mass.lastPosition + (mass.velocity*moveSpeed);
                boundingSphere.Center = mass.currentPosition;
            }
        }
    }
}
