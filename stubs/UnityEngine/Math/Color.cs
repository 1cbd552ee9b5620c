// Stand-in for Unity's Color (engine stand-in; not Unity's source).
namespace UnityEngine
{
    /// <summary>An RGBA colour, components in [0, 1].</summary>
    public struct Color
    {
        /// <summary>Red.</summary>
        public float r;

        /// <summary>Green.</summary>
        public float g;

        /// <summary>Blue.</summary>
        public float b;

        /// <summary>Alpha.</summary>
        public float a;

        /// <summary>Makes an opaque colour.</summary>
        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        /// <summary>Makes a colour.</summary>
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>Opaque white.</summary>
        public static Color white => new Color(1f, 1f, 1f);

        /// <summary>Opaque red.</summary>
        public static Color red => new Color(1f, 0f, 0f);
    }
}
