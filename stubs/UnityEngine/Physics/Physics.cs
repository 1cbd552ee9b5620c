// Stand-in for Unity's Physics, RaycastHit, Collision and ContactPoint (engine stand-in; not Unity's source).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>What a ray hit.</summary>
    public struct RaycastHit
    {
        /// <summary>The collider hit.</summary>
        public Collider collider { get; internal set; }

        /// <summary>Distance from the ray's origin to the hit.</summary>
        public float distance { get; internal set; }

        /// <summary>World point of the hit.</summary>
        public Vector3 point { get; internal set; }
    }

    /// <summary>A point where two colliders touch.</summary>
    public struct ContactPoint
    {
        /// <summary>World point of the contact.</summary>
        public Vector3 point { get; internal set; }

        /// <summary>Direction the body was pushed out along.</summary>
        public Vector3 normal { get; internal set; }
    }

    /// <summary>What a collision message tells.</summary>
    public class Collision
    {
        /// <summary>The contact points; one here.</summary>
        public ContactPoint[] contacts { get; internal set; }
    }

    /// <summary>Ray and overlap queries, and the physics step.</summary>
    public static class Physics
    {
        private static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        private static Dictionary<(int, int), (Collider, Collider)> inside = new Dictionary<(int, int), (Collider, Collider)>();

        /// <summary>The nearest hit within maxDistance on the layers in layerMask; colliders holding the origin are skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized;
            bool found = false;
            foreach (var c in Colliders(null))
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && !c.Contains(origin) && c.Raycast(origin, d, out float t) && t <= maxDistance)
                {
                    maxDistance = t;
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
                }
            }
            return found;
        }

        /// <summary>Colliders on the layers in layerMask whose world box meets the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (var c in Colliders(null))
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        /// <summary>One physics step: move bodies, push them out of solid colliders, then send collision and trigger messages.</summary>
        internal static void Simulate(float dt)
        {
            var bodies = new List<Rigidbody>();
            var cols = Colliders(bodies);
            var messages = new List<(GameObject, string, object)>();
            var nowTouching = new HashSet<(int, int)>();
            foreach (var rb in bodies)
            {
                Move(rb, dt);
                rb.grounded = false;
                foreach (var a in cols)
                {
                    if (a.gameObject != rb.gameObject || a.isTrigger)
                    {
                        continue;
                    }
                    foreach (var b in cols)
                    {
                        if (!b.isTrigger && b.gameObject != rb.gameObject && PushOut(rb, a, b, out Collision hit) && nowTouching.Add(Key(a, b)))
                        {
                            var method = touching.Contains(Key(a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                            messages.Add((a.gameObject, method, hit));
                            messages.Add((b.gameObject, method, hit));
                        }
                    }
                }
                if (rb.grounded && rb.GetComponent<SphereCollider>() is SphereCollider sphere)
                {
                    // Rolling: the spin matches the velocity, velocity = spin x (0, r, 0), the centre's offset from the contact.
                    var offset = Vector3.up * sphere.WorldRadius;
                    var w = Vector3.Cross(offset, rb.velocity) / offset.sqrMagnitude;
                    rb.angularVelocity = new Vector3(w.x, rb.angularVelocity.y, w.z);
                }
                rb.lastSpin = rb.angularVelocity;
            }
            touching = nowTouching;

            var nowInside = new Dictionary<(int, int), (Collider, Collider)>();
            var hasBody = cols.ConvertAll(c => c.GetComponent<Rigidbody>() != null);
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && (hasBody[i] || hasBody[j]) && Overlaps(a, b))
                    {
                        nowInside[Key(a, b)] = (a, b);
                        var method = inside.ContainsKey(Key(a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        messages.Add((a.gameObject, method, b));
                        messages.Add((b.gameObject, method, a));
                    }
                }
            }
            foreach (var pair in inside)
            {
                if (!nowInside.ContainsKey(pair.Key))
                {
                    messages.Add((pair.Value.Item1.gameObject, "OnTriggerExit", pair.Value.Item2));
                    messages.Add((pair.Value.Item2.gameObject, "OnTriggerExit", pair.Value.Item1));
                }
            }
            inside = nowInside;

            foreach (var (go, method, arg) in messages)
            {
                if (go != null)
                {
                    go.SendMessageAll(method, arg, true);
                }
            }
        }

        /// <summary>Enabled colliders on active objects; also gathers the moving bodies when a list is given.</summary>
        private static List<Collider> Colliders(List<Rigidbody> bodies)
        {
            var cols = new List<Collider>();
            foreach (var go in World.Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in go.GetComponents<Collider>())
                {
                    if (c.enabled)
                    {
                        cols.Add(c);
                    }
                }
                var rb = go.GetComponent<Rigidbody>();
                if (bodies != null && rb != null && !rb.isKinematic)
                {
                    bodies.Add(rb);
                }
            }
            return cols;
        }

        private static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        /// <summary>Forces, spin changes of a grounded ball as rolling, gravity, then position and rotation.</summary>
        private static void Move(Rigidbody rb, float dt)
        {
            rb.velocity += rb.force * (dt / rb.mass);
            rb.angularVelocity += rb.torque * (dt / rb.mass);
            rb.force = rb.torque = Vector3.zero;
            if (rb.grounded && rb.GetComponent<SphereCollider>() is SphereCollider sphere)
            {
                // A change of spin since the last step (torque, scripts) rolls the ball on.
                rb.velocity += Vector3.Cross(rb.angularVelocity - rb.lastSpin, Vector3.up * sphere.WorldRadius);
            }
            if (rb.useGravity)
            {
                rb.velocity += Vector3.down * (9.81f * dt);
            }
            var t = rb.transform;
            t.position += rb.velocity * dt;
            var w = rb.angularVelocity;
            if (w.sqrMagnitude > 0f)
            {
                t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
            }
        }

        /// <summary>Pushes the body's collider a out of b, removes its velocity into b, and tells the contact.</summary>
        private static bool PushOut(Rigidbody rb, Collider a, Collider b, out Collision hit)
        {
            hit = null;
            Vector3 n;
            float depth;
            var sphere = a as SphereCollider;
            if (sphere != null)
            {
                var d = sphere.WorldCenter - b.ClosestPoint(sphere.WorldCenter);
                float r = sphere.WorldRadius;
                if (d.sqrMagnitude >= r * r)
                {
                    return false;
                }
                if (d.sqrMagnitude > 1e-8f)
                {
                    n = d / d.magnitude;
                    depth = r - d.magnitude;
                }
                else if (!Shallowest(a.bounds, b.bounds, out n, out depth))
                {
                    return false;
                }
            }
            else if (!Shallowest(a.bounds, b.bounds, out n, out depth))
            {
                return false;
            }
            rb.transform.position += n * depth;
            float into = Vector3.Dot(rb.velocity, n);
            if (into < 0f)
            {
                rb.velocity -= n * into;
            }
            rb.grounded |= n.y > 0.5f;
            var point = b.ClosestPoint(sphere != null ? sphere.WorldCenter : a.bounds.center);
            hit = new Collision { contacts = new[] { new ContactPoint { point = point, normal = n } } };
            return true;
        }

        /// <summary>The axis and depth of the smallest push that separates box a from box b.</summary>
        private static bool Shallowest(Bounds a, Bounds b, out Vector3 n, out float depth)
        {
            Vector3 up = b.max - a.min, down = a.max - b.min;
            float[] depths = { up.x, down.x, up.y, down.y, up.z, down.z };
            Vector3[] axes = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
            n = Vector3.zero;
            depth = float.MaxValue;
            for (int i = 0; i < 6; i++)
            {
                if (depths[i] <= 0f)
                {
                    return false;
                }
                if (depths[i] < depth)
                {
                    depth = depths[i];
                    n = axes[i];
                }
            }
            return true;
        }

        /// <summary>Sphere shapes by nearest point; other pairs by their world boxes.</summary>
        private static bool Overlaps(Collider a, Collider b)
        {
            if (a is SphereCollider s)
            {
                return (b.ClosestPoint(s.WorldCenter) - s.WorldCenter).sqrMagnitude < s.WorldRadius * s.WorldRadius;
            }
            return b is SphereCollider ? Overlaps(b, a) : a.bounds.Intersects(b.bounds);
        }
    }
}
