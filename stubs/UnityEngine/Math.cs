// Stand-in for the Unity engine, not Unity: vectors, rotations and small value types.
// Rotations hand on to System.Numerics, whose conventions match Unity's (Euler order z, x, then y).
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => ((N.Vector3)(a - b)).Length();
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        internal Quaternion(N.Quaternion q) { this.q = q; }
        const float Deg = System.MathF.PI / 180f;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
        internal static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
        internal static Quaternion Multiply(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(q));

        // Angles in Unity's order (z, then x, then y), each in 0..360.
        internal Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * new Vector3(0, 0, 1), u = this * new Vector3(0, 1, 0), r = this * new Vector3(1, 0, 0);
                float x = System.MathF.Asin(System.Math.Clamp(-f.y, -1f, 1f)), y, z;
                if (System.MathF.Abs(f.y) < 0.9999f) { y = System.MathF.Atan2(f.x, f.z); z = System.MathF.Atan2(r.y, u.y); }
                else { y = System.MathF.Atan2(-r.z, r.x); z = 0; }
                return new Vector3(Wrap(x / Deg), Wrap(y / Deg), Wrap(z / Deg));
            }
        }
        static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; return a >= 359.9995f ? 0 : a; }

        // Forward turned to dir with world up: yaw and pitch, no roll.
        internal static Quaternion LookRotation(Vector3 dir)
        {
            N.Vector3 d = N.Vector3.Normalize(dir);
            return Euler(System.MathF.Asin(-d.Y) / Deg, System.MathF.Atan2(d.X, d.Z) / Deg, 0);
        }
    }

    public static class Mathf
    {
        public const float PI = System.MathF.PI;
        public static float Abs(float f) => System.MathF.Abs(f);
        public static float Cos(float f) => System.MathF.Cos(f);
        public static float Round(float f) => System.MathF.Round(f);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }

    public class RectOffset { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = N.Vector3.Normalize(direction); }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public enum Space { World, Self }
    public enum KeyCode { F, L, M }
    public enum CursorLockMode { None, Locked }
    public enum TextAnchor { MiddleCenter }
    public enum FontStyle { Normal, Bold }
    public enum PrimitiveType { Sphere, Cube }
}
