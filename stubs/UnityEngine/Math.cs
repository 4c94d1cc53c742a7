// Stand-in for UnityEngine's math types: Vector2, Vector3, Vector4, Quaternion (over System.Numerics), Color, Mathf, Random.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        /// <summary>
        /// Vector3 and Color ToString below print floats in the default format, whereas Unity
        /// rounds each component to a fixed number of decimals.
        /// </summary>
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        /// <summary>
        /// Unlike Unity's public Vector4.Lerp, which clamps t to the range 0 to 1, this one is
        /// internal and does not clamp, so t = 2 gives a + 2 × (b − a).
        /// </summary>
        internal static Vector4 Lerp(Vector4 a, Vector4 b, float t)
        {
            return new Vector4(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
        }
        public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        N.Quaternion Num { get { return new N.Quaternion(x, y, z, w); } }
        static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

        // Unity's order: z degrees around z, then x around x, then y around y.
        public static Quaternion Euler(Vector3 e)
        {
            const float rad = MathF.PI / 180f;
            return From(N.Quaternion.CreateFromYawPitchRoll(e.y * rad, e.x * rad, e.z * rad));
        }
        public static Quaternion Inverse(Quaternion q) { return From(N.Quaternion.Inverse(q.Num)); }
        public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.Num * b.Num); }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Num);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }
        public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Cos(float f) { return MathF.Cos(f); }
        public static float Floor(float f) { return MathF.Floor(f); }
        public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();
        /// <summary>
        /// This seeds System.Random, so a given seed yields other numbers than the same seed gives
        /// in Unity.
        /// </summary>
        public static void InitState(int seed) { s_random = new System.Random(seed); }
        // The maximum is excluded, as in Unity's int Range.
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
    }
}
