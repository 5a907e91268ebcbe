// Stand-in for the Unity engine (UnityEngine): vectors, rotations, colours, random numbers, time and inspector attributes.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => MathF.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-6f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion AngleAxis(float fDegrees, Vector3 axis)
        {
            float fHalf = fDegrees * MathF.PI / 360f, fSin = MathF.Sin(fHalf);
            return new Quaternion(axis.x * fSin, axis.y * fSin, axis.z * fSin, MathF.Cos(fHalf));
        }

        /// <summary>
        /// Rotates about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 vz = forward.normalized, vx = Vector3.Cross(upwards, vz).normalized, vy = Vector3.Cross(vz, vx);
            float fTrace = vx.x + vy.y + vz.z, s;
            if (fTrace > 0)
            {
                s = MathF.Sqrt(fTrace + 1) * 2;
                return new Quaternion((vy.z - vz.y) / s, (vz.x - vx.z) / s, (vx.y - vy.x) / s, s / 4);
            }
            if (vx.x > vy.y && vx.x > vz.z)
            {
                s = MathF.Sqrt(1 + vx.x - vy.y - vz.z) * 2;
                return new Quaternion(s / 4, (vy.x + vx.y) / s, (vz.x + vx.z) / s, (vy.z - vz.y) / s);
            }
            if (vy.y > vz.z)
            {
                s = MathF.Sqrt(1 + vy.y - vx.x - vz.z) * 2;
                return new Quaternion((vy.x + vx.y) / s, s / 4, (vz.y + vy.z) / s, (vz.x - vx.z) / s);
            }
            s = MathF.Sqrt(1 + vz.z - vx.x - vy.y) * 2;
            return new Quaternion((vz.x + vx.z) / s, (vz.y + vy.z) / s, s / 4, (vx.y - vy.x) / s);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float fNorm = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return new Quaternion(-q.x / fNorm, -q.y / fNorm, -q.z / fNorm, q.w / fNorm);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);

        public static Color HSVToRGB(float H, float S, float V)
        {
            float fSector = (H - MathF.Floor(H)) * 6, f = fSector - MathF.Floor(fSector);
            float p = V * (1 - S), q = V * (1 - S * f), t = V * (1 - S * (1 - f));
            switch ((int)fSector)
            {
                case 0: return new Color(V, t, p);
                case 1: return new Color(q, V, p);
                case 2: return new Color(p, V, t);
                case 3: return new Color(p, q, V);
                case 4: return new Color(t, p, V);
                default: return new Color(V, p, q);
            }
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);
        public static float Clamp01(float f) => MathF.Max(0, MathF.Min(1, f));
    }

    public static class Random
    {
        static System.Random rnd = new System.Random();

        public static void InitState(int seed) => rnd = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? rnd.Next(minInclusive, maxExclusive) : minInclusive;
        /// <summary>
        /// Unity can return maxInclusive itself. Here System.Random.NextDouble stays below 1, so
        /// the maximum never comes back.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rnd.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        /// <summary>
        /// Both are fixed at 0.02 seconds here. In Unity, deltaTime is measured each frame and
        /// fixedDeltaTime can be changed.
        /// </summary>
        public const float fixedDeltaTime = 0.02f, deltaTime = 0.02f;
        public static float time { get; internal set; }
        /// <summary>
        /// Always equal to time here. Unity advances fixedTime in fixed steps, separately from
        /// time.
        /// </summary>
        public static float fixedTime => time;
    }

    public static class Debug
    {
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here. Unity's attribute keeps them in its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }
}
