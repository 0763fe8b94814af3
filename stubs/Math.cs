// Stand-in for the XNA Framework's math types (the real framework cannot be had here).
// Only the members that the game calls; the math itself is real: right-handed, row vectors (v * M).
using System;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }

        public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }

        /// <summary>As in XNA, a zero vector becomes NaN.</summary>
        public void Normalize()
        {
            float inverse = 1f / Length();
            X *= inverse; Y *= inverse; Z *= inverse;
        }

        public static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator *(Vector3 v, float s) { return new Vector3(v.X * s, v.Y * s, v.Z * s); }
        public static Vector3 operator *(float s, Vector3 v) { return v * s; }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(Vector3 v, float w) { X = v.X; Y = v.Y; Z = v.Z; W = w; }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public Matrix(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
                      float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        public static Matrix Identity { get { return CreateScale(1); } }

        private float[,] ToArray()
        {
            return new float[,] { { M11, M12, M13, M14 }, { M21, M22, M23, M24 }, { M31, M32, M33, M34 }, { M41, M42, M43, M44 } };
        }

        private static Matrix FromArray(float[,] m)
        {
            return new Matrix(m[0, 0], m[0, 1], m[0, 2], m[0, 3], m[1, 0], m[1, 1], m[1, 2], m[1, 3],
                              m[2, 0], m[2, 1], m[2, 2], m[2, 3], m[3, 0], m[3, 1], m[3, 2], m[3, 3]);
        }

        public static Matrix CreateScale(float scale) { return CreateScale(new Vector3(scale, scale, scale)); }

        public static Matrix CreateScale(Vector3 scale)
        {
            return new Matrix(scale.X, 0, 0, 0, 0, scale.Y, 0, 0, 0, 0, scale.Z, 0, 0, 0, 0, 1);
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, position.X, position.Y, position.Z, 1);
        }

        public static Matrix CreateRotationX(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            return new Matrix(1, 0, 0, 0, 0, c, s, 0, 0, -s, c, 0, 0, 0, 0, 1);
        }

        public static Matrix CreateRotationY(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            return new Matrix(c, 0, -s, 0, 0, 1, 0, 0, s, 0, c, 0, 0, 0, 0, 1);
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = cameraPosition - cameraTarget;
            z.Normalize();
            Vector3 x = Vector3.Cross(cameraUpVector, z);
            x.Normalize();
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix(x.X, y.X, z.X, 0, x.Y, y.Y, z.Y, 0, x.Z, y.Z, z.Z, 0,
                              -Vector3.Dot(x, cameraPosition), -Vector3.Dot(y, cameraPosition), -Vector3.Dot(z, cameraPosition), 1);
        }

        /// <summary>
        /// No argument checks in this stub: XNA throws ArgumentOutOfRangeException for a field of
        /// view outside 0 to pi, or for planes where near is not positive or not below far; here
        /// such input just gives infinite or meaningless entries.
        /// </summary>
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlane, float farPlane)
        {
            float yScale = 1f / (float)Math.Tan(fieldOfView / 2);
            return new Matrix(yScale / aspectRatio, 0, 0, 0, 0, yScale, 0, 0,
                              0, 0, farPlane / (nearPlane - farPlane), -1, 0, 0, nearPlane * farPlane / (nearPlane - farPlane), 0);
        }

        public static Matrix Transpose(Matrix m)
        {
            return new Matrix(m.M11, m.M21, m.M31, m.M41, m.M12, m.M22, m.M32, m.M42,
                              m.M13, m.M23, m.M33, m.M43, m.M14, m.M24, m.M34, m.M44);
        }

        /// <summary>Gauss-Jordan elimination with partial pivoting.</summary>
        public static Matrix Invert(Matrix matrix)
        {
            float[,] a = matrix.ToArray();
            float[,] inverse = Identity.ToArray();
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < 4; row++)
                    if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
                        pivot = row;
                for (int k = 0; k < 4; k++)
                {
                    float t = a[col, k]; a[col, k] = a[pivot, k]; a[pivot, k] = t;
                    t = inverse[col, k]; inverse[col, k] = inverse[pivot, k]; inverse[pivot, k] = t;
                }
                float scale = 1f / a[col, col];
                for (int k = 0; k < 4; k++)
                {
                    a[col, k] *= scale;
                    inverse[col, k] *= scale;
                }
                for (int row = 0; row < 4; row++)
                {
                    if (row == col)
                        continue;
                    float factor = a[row, col];
                    for (int k = 0; k < 4; k++)
                    {
                        a[row, k] -= factor * a[col, k];
                        inverse[row, k] -= factor * inverse[col, k];
                    }
                }
            }
            return FromArray(inverse);
        }

        public static Matrix operator *(Matrix left, Matrix right)
        {
            float[,] a = left.ToArray(), b = right.ToArray(), r = new float[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += a[i, k] * b[k, j];
            return FromArray(r);
        }
    }

    public struct Color
    {
        public byte R, G, B, A;

        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }

        public static Color CornflowerBlue { get { return new Color(100, 149, 237, 255); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
        public static Color Green { get { return new Color(0, 128, 0, 255); } }
        public static Color Blue { get { return new Color(0, 0, 255, 255); } }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }

    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public bool Intersects(BoundingSphere sphere)
        {
            float reach = Radius + sphere.Radius;
            Vector3 d = Center - sphere.Center;
            return Vector3.Dot(d, d) <= reach * reach;
        }
    }
}
