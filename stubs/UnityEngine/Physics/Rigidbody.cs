// Stand-in for Unity's Rigidbody and ForceMode (engine stand-in; not Unity's source).
namespace UnityEngine
{
    /// <summary>How AddForce and AddTorque apply their vector.</summary>
    public enum ForceMode
    {
        /// <summary>Added up and applied over the next physics step (times dt / mass).</summary>
        Force,

        /// <summary>An immediate change of velocity (divided by mass).</summary>
        Impulse
    }

    /// <summary>A body that the physics step moves: gravity, velocity, spin and push-outs.</summary>
    public class Rigidbody : Component
    {
        private Vector3 linear;
        private Vector3 angular;
        internal Vector3 force;
        internal Vector3 torque;
        internal Vector3 lastSpin;
        internal bool grounded;

        /// <summary>Mass of the body.</summary>
        public float mass = 1f;

        /// <summary>Whether gravity pulls the body.</summary>
        public bool useGravity = true;

        /// <summary>A kinematic body is not moved by the physics step.</summary>
        public bool isKinematic;

        /// <summary>Linear velocity in world units per second; a value that is not finite is refused with an error.</summary>
        public Vector3 velocity
        {
            get => linear;
            set => linear = Finite(value, "velocity") ? value : linear;
        }

        /// <summary>Spin in radians per second, at most 7; a value that is not finite is refused with an error.</summary>
        public Vector3 angularVelocity
        {
            get => angular;
            set => angular = !Finite(value, "angularVelocity") ? angular : value.sqrMagnitude > 49f ? value.normalized * 7f : value;
        }

        /// <summary>Stops the body: no velocity, no spin, and no change of spin left for the next step to roll it on by.</summary>
        public void Sleep()
        {
            velocity = angularVelocity = lastSpin = Vector3.zero;
        }

        /// <summary>Pushes the body.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
            {
                this.force += force;
            }
            else
            {
                velocity += force / mass;
            }
        }

        /// <summary>Spins the body.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
            {
                this.torque += torque;
            }
            else
            {
                angularVelocity += torque / mass;
            }
        }

        private bool Finite(Vector3 value, string property)
        {
            if (float.IsFinite(value.x) && float.IsFinite(value.y) && float.IsFinite(value.z))
            {
                return true;
            }

            Debug.LogError("Rigidbody." + property + " of " + name + " not set: " + value + " is not finite");
            return false;
        }
    }
}
