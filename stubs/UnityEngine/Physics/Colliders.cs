// Stand-in for Unity's Collider, SphereCollider, BoxCollider, CapsuleCollider and MeshCollider (engine stand-in; not Unity's source).
namespace UnityEngine
{
    /// <summary>A physics shape; the base shape is a box (a unit cube) under the transform.</summary>
    public class Collider : Component
    {
        /// <summary>Whether the collider takes part in physics.</summary>
        public bool enabled { get; set; } = true;

        /// <summary>A trigger reports overlaps and does not block.</summary>
        public bool isTrigger { get; set; }

        /// <summary>The world axis-aligned box around the shape.</summary>
        public virtual Bounds bounds
        {
            get
            {
                Vector3 c = LocalCenter, e = LocalSize * 0.5f, min = Vector3.zero, max = Vector3.zero;
                for (int i = 0; i < 8; i++)
                {
                    var p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                    min = i == 0 ? p : Vector3.Min(min, p);
                    max = i == 0 ? p : Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal virtual Vector3 LocalCenter => Vector3.zero;

        internal virtual Vector3 LocalSize => Vector3.one;

        /// <summary>The point of the shape nearest to p (p itself when inside).</summary>
        internal virtual Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = LocalCenter, e = LocalSize * 0.5f;
            return transform.TransformPoint(Vector3.Max(c - e, Vector3.Min(c + e, transform.InverseTransformPoint(p))));
        }

        internal bool Contains(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude < 1e-6f;

        /// <summary>Distance along the unit direction d from o to the shape (slab test in local space).</summary>
        internal virtual bool Raycast(Vector3 o, Vector3 d, out float distance)
        {
            Vector3 lo = transform.InverseTransformPoint(o), ld = transform.InverseTransformPoint(o + d) - lo;
            Vector3 min = LocalCenter - LocalSize * 0.5f, max = LocalCenter + LocalSize * 0.5f;
            float tout = float.MaxValue;
            distance = 0f;
            return Slab(lo.x, ld.x, min.x, max.x, ref distance, ref tout) && Slab(lo.y, ld.y, min.y, max.y, ref distance, ref tout)
                && Slab(lo.z, ld.z, min.z, max.z, ref distance, ref tout);
        }

        private static bool Slab(float o, float d, float min, float max, ref float tin, ref float tout)
        {
            if (Mathf.Abs(d) < 1e-8f)
            {
                return o >= min && o <= max;
            }
            float a = (min - o) / d, b = (max - o) / d;
            tin = Mathf.Max(tin, Mathf.Min(a, b));
            tout = Mathf.Min(tout, Mathf.Max(a, b));
            return tin <= tout;
        }

        /// <summary>p when within r of c, else the point at r from c towards p.</summary>
        internal static Vector3 Shell(Vector3 c, float r, Vector3 p)
        {
            var d = p - c;
            return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
        }

        internal static float MaxAbs(float a, float b) => Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));
    }

    /// <summary>A ball shape.</summary>
    public class SphereCollider : Collider
    {
        /// <summary>Radius before scaling.</summary>
        public float radius = 0.5f;

        /// <summary>Centre in local space.</summary>
        public Vector3 center;

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * MaxAbs(s.x, MaxAbs(s.y, s.z));
            }
        }

        /// <summary>The world box around the ball.</summary>
        public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius));

        internal override Vector3 ClosestPoint(Vector3 p) => Shell(WorldCenter, WorldRadius, p);

        internal override bool Raycast(Vector3 o, Vector3 d, out float distance)
        {
            var oc = o - WorldCenter;
            float b = Vector3.Dot(oc, d), r = WorldRadius, disc = b * b - oc.sqrMagnitude + r * r;
            distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
            return disc >= 0f && distance >= 0f;
        }
    }

    /// <summary>A box shape.</summary>
    public class BoxCollider : Collider
    {
        /// <summary>Size in local space.</summary>
        public Vector3 size = Vector3.one;

        /// <summary>Centre in local space.</summary>
        public Vector3 center;

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize => size;
    }

    /// <summary>A capsule along the local z axis (ray tests use its box).</summary>
    public class CapsuleCollider : Collider
    {
        /// <summary>Centre in local space.</summary>
        public Vector3 center;

        /// <summary>Length along local z, caps included.</summary>
        public float height = 2f;

        /// <summary>Radius before scaling.</summary>
        public float radius = 0.5f;

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize => new Vector3(2f * radius, 2f * radius, Mathf.Max(height, 2f * radius));

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            var h = Vector3.forward * Mathf.Max(0f, height / 2f - radius);
            Vector3 a = transform.TransformPoint(center - h), ab = transform.TransformPoint(center + h) - a, s = transform.lossyScale;
            float k = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
            return Shell(a + ab * k, radius * MaxAbs(s.x, s.y), p);
        }
    }

    /// <summary>A mesh shape; here a unit cube under its transform.</summary>
    public class MeshCollider : Collider
    {
    }
}
