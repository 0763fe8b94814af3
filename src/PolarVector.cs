/*
 * Stores a direction as two angles in radians: zenith measured from +Y, and azimuth in the XZ
 * plane from +X toward +Z. Components are normalised and converted with acos and Atan2, and
 * GetVector converts back with sines and cosines, so length is never kept. Rotate adds angle
 * deltas and rewraps the result.
 */
using System;
using Microsoft.Xna.Framework;

namespace ElementalGame
{
    public class PolarVector
    {
        public float azimuth;
        public float zenith;

    #region Constructors

        public PolarVector()
        {
            SetByComponent(0, 0, 0);
        }

        public PolarVector(float x, float y, float z)
        {
            SetByComponent(x, y, z);
        }
        public PolarVector(float lat, float lng)
        {
            SetByAngles(lat, lng);
        }
        public PolarVector(Vector3 vector)
        {
            SetByComponent(vector);
        }
    #endregion

        public void SetByComponent(Vector3 vector)
        {
            SetByComponent(vector.X, vector.Y, vector.Z);
        }
        /// <summary>
        /// For example, (0, 0, 1) gives zenith pi/2 and azimuth pi/2; azimuth is not rewrapped
        /// here, so it can be negative, down to -pi.
        /// </summary>
        public void SetByComponent(float x, float y, float z)
        {
            Vector3 temp = new Vector3(x, y, z);
            temp.Normalize();
            zenith = (float)Math.Acos(temp.Y);
            // Atan2 keeps the quadrant, so (-1,0,0) gives azimuth pi and (1,0,0) gives 0.
            azimuth = (float)Math.Atan2(temp.Z, temp.X);

            // A zero vector produces NaN here, and this falls back to a zenith and an azimuth of 0.
            if (float.IsNaN(zenith))
                zenith = 0;
            if (float.IsNaN(azimuth))
                azimuth = 0;
        }
        public void SetByAngles(float zen, float azim)
        {
            zenith = zen;
            azimuth = azim;

            // Each angle is wrapped by a single 2 pi step: 7 becomes about 0.717, while values
            // beyond 4 pi or below -2 pi stay outside 0..2 pi. Zenith is wrapped the same way
            // rather than limited to 0..pi.
            if (zenith > 2 * Math.PI)
                zenith -= (float)(2 * Math.PI);

            if (azimuth > 2 * Math.PI)
                azimuth -= (float)(2 * Math.PI); 

            if (zenith < 0)
                zenith += (float)(2 * Math.PI); 

            if (azimuth < 0)
                azimuth += (float)(2 * Math.PI);

        }

        public void Rotate(float dZenith, float dAzim)
        {
            SetByAngles(zenith + dZenith, azimuth + dAzim);
        }

        public Vector3 GetVector()
        {
            Vector3 temp = new Vector3();
            temp.X = (float)Math.Sin(zenith) * (float)Math.Cos(azimuth);
            temp.Y = (float)(Math.Cos(zenith));
            temp.Z = (float)Math.Sin(zenith) * (float)Math.Sin(azimuth);
            temp.Normalize();
            return temp;
        }

        /// <summary>
        /// Only the direction of the cross product is kept; parallel inputs give a zero vector,
        /// which falls back to straight up (+Y).
        /// </summary>
        public PolarVector Cross(Vector3 rhs)
        {
            return new PolarVector(Vector3.Cross(this.GetVector(), rhs));
        }
        public PolarVector Cross(PolarVector rhs)
        {
            return new PolarVector(Vector3.Cross(this.GetVector(), rhs.GetVector()));
        }

       
    }
}
