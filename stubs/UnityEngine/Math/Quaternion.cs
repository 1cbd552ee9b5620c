// Stand-in for Unity's Quaternion (engine stand-in; not Unity's source).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A rotation (unit quaternion).</summary>
    public struct Quaternion
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Z component.</summary>
        public float z;

        /// <summary>W component.</summary>
        public float w;

        /// <summary>Makes a quaternion from its components.</summary>
        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>No rotation.</summary>
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>The rotation as Euler angles in degrees, each in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Matrix of Y * X * Z: m12 = -sin(x).
                float m12 = 2f * (y * z - w * x);
                if (MathF.Abs(m12) < 0.99999f)
                {
                    return new Vector3(
                        Wrap(MathF.Asin(-m12)),
                        Wrap(MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))),
                        Wrap(MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));
                }
                return new Vector3(
                    Wrap(MathF.CopySign(MathF.PI / 2f, -m12)),
                    Wrap(MathF.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z))),
                    0f);
            }
        }

        /// <summary>Rotation of z degrees about Z, then x about X, then y about Y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        /// <summary>Rotation from Euler angles in degrees.</summary>
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>Rotation of angle degrees about axis.</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * Mathf.Deg2Rad / 2f;
            Vector3 v = axis.normalized * MathF.Sin(half);
            return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
        }

        /// <summary>The opposite rotation.</summary>
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>Rotation whose forward is forward, with up as Vector3.up.</summary>
        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        /// <summary>Rotation whose forward is forward and whose up leans to upwards.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 fz = forward.normalized;
            if (fz.sqrMagnitude == 0f)
            {
                return identity;
            }
            Vector3 fx = Vector3.Cross(upwards, fz);
            if (fx.sqrMagnitude < 1e-10f)
            {
                fx = Vector3.Cross(MathF.Abs(fz.y) > 0.5f ? new Vector3(0f, 0f, -fz.y) : Vector3.up, fz);
            }
            fx.Normalize();
            Vector3 fy = Vector3.Cross(fz, fx);
            // Columns of the rotation matrix are fx, fy, fz.
            float trace = fx.x + fy.y + fz.z;
            float s;
            if (trace > 0f)
            {
                s = MathF.Sqrt(trace + 1f) * 2f;
                return new Quaternion((fy.z - fz.y) / s, (fz.x - fx.z) / s, (fx.y - fy.x) / s, s / 4f);
            }
            if (fx.x > fy.y && fx.x > fz.z)
            {
                s = MathF.Sqrt(1f + fx.x - fy.y - fz.z) * 2f;
                return new Quaternion(s / 4f, (fy.x + fx.y) / s, (fz.x + fx.z) / s, (fy.z - fz.y) / s);
            }
            if (fy.y > fz.z)
            {
                s = MathF.Sqrt(1f + fy.y - fx.x - fz.z) * 2f;
                return new Quaternion((fy.x + fx.y) / s, s / 4f, (fz.y + fy.z) / s, (fz.x - fx.z) / s);
            }
            s = MathF.Sqrt(1f + fz.z - fx.x - fy.y) * 2f;
            return new Quaternion((fz.x + fx.z) / s, (fz.y + fy.z) / s, s / 4f, (fx.y - fy.x) / s);
        }

        /// <summary>Dot product of two quaternions.</summary>
        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        /// <summary>Angle in degrees between two rotations.</summary>
        public static float Angle(Quaternion a, Quaternion b)
        {
            float d = MathF.Min(MathF.Abs(Dot(a, b)), 1f);
            return d > 0.999999f ? 0f : MathF.Acos(d) * 2f * Mathf.Rad2Deg;
        }

        /// <summary>Spherical interpolation, t clamped to [0, 1].</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));

        /// <summary>Turns from toward to by at most maxDegreesDelta degrees.</summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            return angle == 0f ? to : SlerpUnclamped(from, to, MathF.Min(1f, maxDegreesDelta / angle));
        }

        /// <summary>Rotation b followed by rotation a.</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        /// <summary>Rotates a vector.</summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        /// <summary>"(x, y, z, w)" with 2 decimals.</summary>
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);

        private static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float dot = Dot(a, b);
            if (dot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa = 1f - t, wb = t;
            if (dot < 0.9995f)
            {
                float angle = MathF.Acos(dot), sin = MathF.Sin(angle);
                wa = MathF.Sin((1f - t) * angle) / sin;
                wb = MathF.Sin(t * angle) / sin;
            }
            Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float m = MathF.Sqrt(Dot(q, q));
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        private static float Wrap(float radians)
        {
            float d = radians * Mathf.Rad2Deg % 360f;
            if (d < 0f)
            {
                d += 360f;
            }
            return d >= 360f ? 0f : d + 0f;
        }
    }
}
