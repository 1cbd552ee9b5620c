// Stand-in for Unity's Bounds (engine stand-in; not Unity's source).
namespace UnityEngine
{
    /// <summary>An axis-aligned box in world space.</summary>
    public struct Bounds
    {
        /// <summary>Centre of the box.</summary>
        public Vector3 center;

        /// <summary>Full size of the box.</summary>
        public Vector3 size;

        /// <summary>Makes a box from its centre and size.</summary>
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        /// <summary>Half the size.</summary>
        public Vector3 extents => size * 0.5f;

        /// <summary>Lowest corner.</summary>
        public Vector3 min => center - extents;

        /// <summary>Highest corner.</summary>
        public Vector3 max => center + extents;

        /// <summary>The point of the box nearest to the given point.</summary>
        public Vector3 ClosestPoint(Vector3 point) => Vector3.Max(min, Vector3.Min(max, point));

        /// <summary>Whether the two boxes overlap.</summary>
        public bool Intersects(Bounds other)
        {
            Vector3 a = min, b = max, c = other.min, d = other.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
    }
}
