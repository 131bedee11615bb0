// Stand-in for the Unity engine (not Unity itself): the vectors, rotations and helpers the scripts use, in 2D.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public Vector3 normalized
        {
            get { float m = MathF.Sqrt(x * x + y * y + z * z); return m > 0 ? this * (1 / m) : this; }
        }
        /// <summary>
        /// Prints only x and y, to at most two decimals, unlike Unity, whose Vector3 also prints z.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    // A rotation about z only; z is the angle in degrees.
    public struct Quaternion
    {
        internal float z;
        /// <summary>
        /// Keeps only z and drops x and y, unlike Unity, which builds a full rotation from all
        /// three angles.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float c = MathF.Cos(q.z / Mathf.Rad2Deg), s = MathF.Sin(q.z / Mathf.Rad2Deg);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public struct LayerMask
    {
        int v;
        public static implicit operator int(LayerMask m) => m.v;
        public static implicit operator LayerMask(int v) => new LayerMask { v = v };
    }

    public struct Color
    {
        string n;
        public static Color green => new Color { n = "green" };
        public static Color red => new Color { n = "red" };
        public static Color yellow => new Color { n = "yellow" };
        public override string ToString() => n;
    }

    public static class Random
    {
        static readonly System.Random r = new System.Random();
        public static int Range(int min, int max) => r.Next(min, max);
    }
}
