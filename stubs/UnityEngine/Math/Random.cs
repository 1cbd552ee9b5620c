// Stand-in for Unity's Random (engine stand-in; not Unity's source).
namespace UnityEngine
{
    /// <summary>Random numbers.</summary>
    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        /// <summary>A float in [0, 1].</summary>
        public static float value => (float)rng.NextDouble();

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max) (min when max is not above it).</summary>
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }
}
