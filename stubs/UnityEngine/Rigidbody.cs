// Stand-in for the Unity engine's Rigidbody: a body that falls with gravity and is pushed by forces, no rotation dynamics beyond spin.
namespace UnityEngine
{
    /// <summary>
    /// A moving body driven by Physics.Simulate: gravity and forces change its velocity, the velocity moves its
    /// transform. A kinematic body is left where the scripts put it.
    /// </summary>
    public class Rigidbody : Component
    {
        private Vector3 pendingForce;
        private Vector3 pendingTorque;

        /// <summary>Velocity in world units per second.</summary>
        public Vector3 velocity { get; set; }

        /// <summary>Spin in radians per second around a world axis.</summary>
        public Vector3 angularVelocity { get; set; }

        /// <summary>Mass (default 1); forces change the velocity by force / mass per second.</summary>
        public float mass { get; set; } = 1f;

        /// <summary>Whether gravity pulls the body (default true).</summary>
        public bool useGravity { get; set; } = true;

        /// <summary>A kinematic body is not moved by gravity, forces or velocity.</summary>
        public bool isKinematic { get; set; }

        /// <summary>Adds a force, applied over the next physics step (velocity += force * step / mass).</summary>
        public void AddForce(Vector3 force)
        {
            pendingForce += force;
        }

        /// <summary>Adds a torque, applied over the next physics step (angular velocity += torque * step / mass).</summary>
        public void AddTorque(Vector3 torque)
        {
            pendingTorque += torque;
        }

        /// <summary>
        /// One step of motion: forces and gravity into velocity, then velocity into position and rotation.
        /// Returns false for a kinematic body (which only drops its pending forces).
        /// </summary>
        internal bool Integrate(float dt)
        {
            Vector3 force = pendingForce;
            Vector3 torque = pendingTorque;
            pendingForce = Vector3.zero;
            pendingTorque = Vector3.zero;
            if (isKinematic)
            {
                return false;
            }
            float inverseMass = mass > 0f ? 1f / mass : 1f;
            Vector3 v = velocity + force * (dt * inverseMass);
            if (useGravity)
            {
                v += Physics.gravity * dt;
            }
            velocity = v;
            Vector3 w = angularVelocity + torque * (dt * inverseMass);
            if (w.magnitude > MaxSpin)
            {
                w = w.normalized * MaxSpin;
            }
            angularVelocity = w;
            transform.position += v * dt;
            float turn = w.magnitude * dt * Mathf.Rad2Deg;
            if (turn > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(turn, w.normalized) * transform.rotation;
            }
            return true;
        }

        /// <summary>The engine's default limit on spin, in radians per second.</summary>
        private const float MaxSpin = 7f;
    }
}
