// Stand-in for Unity's Mathf (engine stand-in; not Unity's source).
using System;

namespace UnityEngine
{
    /// <summary>Float math helpers.</summary>
    public static class Mathf
    {
        /// <summary>Degrees to radians factor.</summary>
        public const float Deg2Rad = MathF.PI / 180f;

        /// <summary>Radians to degrees factor.</summary>
        public const float Rad2Deg = 180f / MathF.PI;

        /// <summary>Absolute value.</summary>
        public static float Abs(float f) => MathF.Abs(f);

        /// <summary>Absolute value.</summary>
        public static int Abs(int i) => Math.Abs(i);

        /// <summary>Value limited to [min, max].</summary>
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        /// <summary>Value limited to [min, max].</summary>
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        /// <summary>Value limited to [0, 1].</summary>
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        /// <summary>Linear interpolation, t clamped to [0, 1].</summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>Interpolation easing in and out (Hermite), t clamped to [0, 1].</summary>
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = t * t * (3f - 2f * t);
            return from + (to - from) * t;
        }

        /// <summary>Sine of radians.</summary>
        public static float Sin(float f) => MathF.Sin(f);

        /// <summary>f to the power p.</summary>
        public static float Pow(float f, float p) => MathF.Pow(f, p);

        /// <summary>Square root.</summary>
        public static float Sqrt(float f) => MathF.Sqrt(f);

        /// <summary>Nearest int (halves to even).</summary>
        public static int RoundToInt(float f) => (int)MathF.Round(f);

        /// <summary>Smallest int not below f.</summary>
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);

        /// <summary>Smaller of two values.</summary>
        public static float Min(float a, float b) => a < b ? a : b;

        /// <summary>Smaller of two values.</summary>
        public static int Min(int a, int b) => a < b ? a : b;

        /// <summary>Larger of two values.</summary>
        public static float Max(float a, float b) => a > b ? a : b;

        /// <summary>Larger of two values.</summary>
        public static int Max(int a, int b) => a > b ? a : b;
    }
}
