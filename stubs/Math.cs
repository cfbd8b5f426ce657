// Stand-in for the engine: vectors, rotations, colours and the maths helpers the scripts call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);

        /// <summary>
        /// Unlike Unity, where Vector3.magnitude is public, magnitude is internal here, so only
        /// code in the same assembly can read it. Cross and Quaternion.Inverse are internal here
        /// too, although Unity makes both public.
        /// </summary>
        internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        // Equal when closer than a hundred-thousandth of a unit.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(u × v) + 2u × (u × v), with u the vector part.
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Rotates z degrees about z, then x about x, then y about y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, 1) * AngleAxis(x, 0) * AngleAxis(z, 2);
        }

        private static Quaternion AngleAxis(float degrees, int axis)
        {
            double half = degrees * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f, (float)Math.Cos(half));
        }

        /// <summary>
        /// Unlike Unity, whose eulerAngles can also be set, this stub gives eulerAngles only a
        /// getter.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float m12 = 2f * (y * z - w * x);
                float ex = (float)Math.Asin(Mathf.Clamp(-m12, -1f, 1f));
                float ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                float ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        private static float Degrees(float radians)
        {
            float degrees = radians * 180f / (float)Math.PI;
            return degrees < 0f ? degrees + 360f : degrees + 0f;
        }

        // Looks along forward with the world up as up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-6f)
                return identity;
            Vector3 f = forward / forward.magnitude;
            Vector3 r = Vector3.Cross(Vector3.up, f);
            r = r.magnitude < 1e-6f ? new Vector3(1f, 0f, 0f) : r / r.magnitude;
            Vector3 u = Vector3.Cross(f, r);
            // Rotation matrix with columns r, u, f, turned into a quaternion.
            float trace = r.x + u.y + f.z;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
                return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
                return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float s2 = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
            return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, 0.25f * s2, (r.y - u.x) / s2);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = Math.Min(Math.Abs(from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w), 1f);
            float angle = (float)(Math.Acos(dot) * 2.0 * 180.0 / Math.PI);
            if (angle < 1e-3f)
                return to;
            return Slerp(from, to, Math.Min(1f, maxDegreesDelta / angle));
        }

        /// <summary>
        /// Unlike Unity, which exposes Quaternion.Slerp publicly, Slerp is private here, so scripts
        /// can only reach it through RotateTowards.
        /// </summary>
        private static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa = 1f - t;
            float wb = t;
            if (dot < 0.9995f)
            {
                double theta = Math.Acos(dot);
                double sin = Math.Sin(theta);
                wa = (float)(Math.Sin((1f - t) * theta) / sin);
                wb = (float)(Math.Sin(t * theta) / sin);
            }
            Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return r;
                    case 1: return g;
                    case 2: return b;
                    case 3: return a;
                    default: throw new IndexOutOfRangeException("Invalid Color index " + index);
                }
            }
            set
            {
                switch (index)
                {
                    case 0: r = value; break;
                    case 1: g = value; break;
                    case 2: b = value; break;
                    case 3: a = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Color index " + index);
                }
            }
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Abs(float f) => Math.Abs(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        private static readonly int[] permutation = Permutation();

        // A fixed shuffle of 0..255, repeated once so lookups need no wrap.
        private static int[] Permutation()
        {
            System.Random shuffle = new System.Random(1);
            int[] p = new int[512];
            for (int i = 0; i < 256; i++)
                p[i] = i;
            for (int i = 255; i > 0; i--)
            {
                int j = shuffle.Next(i + 1);
                (p[i], p[j]) = (p[j], p[i]);
            }
            Array.Copy(p, 0, p, 256, 256);
            return p;
        }

        // Gradient noise on the integer lattice, smoothly blended, mapped to 0..1.
        public static float PerlinNoise(float x, float y)
        {
            // Unlike Unity, whose PerlinNoise can return values slightly below 0 or above 1, this
            // stub always clamps the result into 0..1.
            float fx = (float)Math.Floor(x);
            float fy = (float)Math.Floor(y);
            int xi = (int)fx & 255;
            int yi = (int)fy & 255;
            float xf = x - fx;
            float yf = y - fy;
            float u = Fade(xf);
            float v = Fade(yf);
            int[] p = permutation;
            float bottom = Lerp(Gradient(p[p[xi] + yi], xf, yf), Gradient(p[p[xi + 1] + yi], xf - 1f, yf), u);
            float top = Lerp(Gradient(p[p[xi] + yi + 1], xf, yf - 1f), Gradient(p[p[xi + 1] + yi + 1], xf - 1f, yf - 1f), u);
            return Clamp01((Lerp(bottom, top, v) + 1f) * 0.5f);
        }

        private static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

        private static float Gradient(int hash, float x, float y)
        {
            switch (hash & 3)
            {
                case 0: return x + y;
                case 1: return -x + y;
                case 2: return x - y;
                default: return -x - y;
            }
        }
    }

    public static class Random
    {
        /// <summary>
        /// Unlike Unity, which seeds its generator from an arbitrary value such as the clock at
        /// startup unless a seed is set, this generator uses the fixed seed 0, so every run draws
        /// the same sequence.
        /// </summary>
        internal static System.Random generator = new System.Random(0);

        /// <summary>
        /// NextDouble never returns 1, so value here lies in [0, 1). Unity's Random.value can
        /// return 1.0.
        /// </summary>
        public static float value => (float)generator.NextDouble();

        public static float Range(float minInclusive, float maxInclusive)
        {
            // For the same reason this never returns maxInclusive exactly, although Unity's float
            // Range includes both ends.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public class AnimationCurve
    {
        private readonly float timeStart, valueStart, timeEnd, valueEnd;

        private AnimationCurve(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            this.timeStart = timeStart;
            this.valueStart = valueStart;
            this.timeEnd = timeEnd;
            this.valueEnd = valueEnd;
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd);
        }

        // Flat tangents at both keys: a smooth step, held outside them.
        public float Evaluate(float time)
        {
            float t = Mathf.Clamp01((time - timeStart) / (timeEnd - timeStart));
            return valueStart + (valueEnd - valueStart) * t * t * (3f - 2f * t);
        }
    }
}
