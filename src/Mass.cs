/*
 * Point-mass state for a game object: a position, a reference point it looks toward, velocity and
 * force vectors, energy values, and three orientation vectors. SetPosition aims the normal vector
 * from the position toward the reference point and resets up and perp to +Y and +X. The move
 * methods shift position and reference by the same amount, so facing stays fixed. Rotate turns the
 * vectors and then rebuilds the reference point from the new normal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    public class Mass
    {
        // Position variables
        public Vector3 currentPosition = new Vector3(0, 0, 0);
        public Vector3 lastPosition = new Vector3(0, 0, 0);
        public Vector3 velocity = new Vector3(0, 0, 0);
        public Vector3 totalForce = new Vector3(0, 0, 0);

        public Vector3 referencePosition = new Vector3(0, 0, 0);
        
        public float scale = 1.0f;
        public float mass = 100.0f;
        public float adhesion = 0.0f;
        public float cohesion = 0.0f;

        // Forces
        private Vector3 forceOfGravity = new Vector3(0, -9.8f, 0);
        
        // Energy
        public float energy = 100.0f;
        public float stateChangeThreshold = 50.0f;

        // Orientation
        public PolarVector normalVector = new PolarVector();
        public PolarVector upVector = new PolarVector();
        public PolarVector perpVector = new PolarVector();

        public Mass(Vector3 position, Vector3 reference)
        {
            SetPosition(position, reference);
        }

        public void SetPosition(Vector3 position, Vector3 reference)
        {
            normalVector.SetByComponent(reference - position);
            upVector.SetByComponent(0, 1, 0);
            perpVector.SetByComponent(1, 0, 0);
            normalVector.Rotate(0, 0);
            upVector.Rotate(0, 0);
            perpVector.Rotate(0, 0);
            currentPosition = position;
            referencePosition = reference;
        }

        public void ApplyGravity()
        {
            // This replaces rather than adds, so any force gathered by ApplyForce earlier in the
            // step is dropped; call ApplyGravity first and ApplyForce after it.
            totalForce = forceOfGravity;
        }

        public void ApplyForce(Vector3 force)
        {
            totalForce += force;
        }

        public void IncreaseEnergy(float amount)
        {
            energy += amount;
        }

        public void DecreaseEnergy(float amount)
        {
            energy -= amount;
        }

        public void Strafe(float dx)
        {
            // The negation moves against perpVector: a positive dx shifts toward -X right after
            // SetPosition.
            currentPosition += perpVector.GetVector() * (-dx);
            referencePosition += perpVector.GetVector() * (-dx);
        }

        public void MoveUp(float du)
        {
            currentPosition += upVector.GetVector() * du;
            referencePosition += upVector.GetVector() * du;
        }

        public void Move(float dn)
        {
            currentPosition += (dn * normalVector.GetVector());
            referencePosition += (dn * normalVector.GetVector());
        }

        /// <summary>
        /// Walks along the facing direction and then puts both Y values back, so looking up or down
        /// never lifts or sinks the player; ChangeY is the separate path for changing height.
        /// </summary>
        public void MovePlayer(float dMove)
        {
            float currentPositionY = currentPosition.Y;
            float referencePositionY = referencePosition.Y;
            currentPosition += dMove * normalVector.GetVector();
            referencePosition += dMove * normalVector.GetVector();
            currentPosition.Y = currentPositionY;
            referencePosition.Y = referencePositionY;
        }

        /// <summary>
        /// Shifts both points by the same amount, so the facing direction is unchanged.
        /// </summary>
        public void ChangeY(float dy)
        {
            currentPosition.Y += dy;
            referencePosition.Y += dy;
        }

        /// <summary>
        /// Up and perp turn only by dLong, so a pitch change (dLat) moves just the normal vector.
        /// </summary>
        public void Rotate(float dLat, float dLong)
        {
            normalVector.Rotate(dLat, dLong);
            upVector.Rotate(0, dLong);
            perpVector.Rotate(0, dLong);
            // The reference point is placed one normal vector ahead of the position, so any
            // earlier distance between position and reference is lost.
            referencePosition = currentPosition + normalVector.GetVector();
        }
    }
}
