// Stand-in for Unity's Rect (engine stand-in; not Unity's source).
namespace UnityEngine
{
    /// <summary>A rectangle by position and size.</summary>
    public struct Rect
    {
        /// <summary>Left edge.</summary>
        public float x;

        /// <summary>Bottom edge.</summary>
        public float y;

        /// <summary>Width.</summary>
        public float width;

        /// <summary>Height.</summary>
        public float height;

        /// <summary>Makes a rectangle.</summary>
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
