using UnityEngine;

namespace Game.GlobalMode.Visual.Miscellaneous
{
    /// <summary>
    /// A vector in double precision, for positions along long map lines; ToVector3 converts back
    /// at the end.
    /// </summary>
    public struct Vector3D
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3D(Vector3 vector)
            : this(vector.x, vector.y, vector.z)
        {
        }

        public static Vector3D operator +(Vector3D a, Vector3D b)
        {
            return new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3D operator *(Vector3D a, double k)
        {
            return new Vector3D(a.X * k, a.Y * k, a.Z * k);
        }

        public Vector3 ToVector3()
        {
            return new Vector3((float)X, (float)Y, (float)Z);
        }
    }
}
