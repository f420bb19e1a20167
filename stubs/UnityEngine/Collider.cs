// Stand-in for the Unity engine's Collider: the shared part of box and sphere colliders (enabled, trigger, bounds, attached body).
namespace UnityEngine
{
    /// <summary>
    /// A shape in world space that rays hit and that overlaps other colliders. A plain Collider (not a box or
    /// a sphere) acts as a unit box around its transform.
    /// </summary>
    public class Collider : Component
    {
        private bool disabled;

        /// <summary>Disabled colliders are ignored by raycasts and overlap tests.</summary>
        public bool enabled
        {
            get { return !disabled; }
            set { disabled = !value; }
        }

        /// <summary>A trigger reports OnTriggerEnter instead of OnCollisionEnter and never stops a falling body.</summary>
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or the nearest parent that has one, else null.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>The world-space axis-aligned box enclosing the collider.</summary>
        public Bounds bounds
        {
            get
            {
                PhysicsShape shape = GetShape();
                return new Bounds(shape.center, shape.extents * 2f);
            }
        }

        /// <summary>The collider's shape in world space, as a box (centre, half sizes) or a sphere.</summary>
        internal virtual PhysicsShape GetShape()
        {
            return PhysicsShape.Box(transform, Vector3.zero, Vector3.one);
        }

        /// <summary>True when the collider takes part in physics now: enabled, alive and its object active.</summary>
        internal bool IsLive
        {
            get { return this != null && enabled && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// A collider's world-space shape: an axis-aligned box, or a sphere whose extents are its radius.
    /// </summary>
    internal struct PhysicsShape
    {
        public bool sphere;
        public Vector3 center;
        public Vector3 extents;
        public float radius;

        public Vector3 min
        {
            get { return center - extents; }
        }

        public Vector3 max
        {
            get { return center + extents; }
        }

        /// <summary>
        /// A box with local centre and size: scaled by the transform's lossy scale, then turned by its rotation
        /// (the box becomes the axis-aligned box around the turned one, exact for quarter turns).
        /// </summary>
        public static PhysicsShape Box(Transform t, Vector3 localCenter, Vector3 localSize)
        {
            Vector3 scale = t.lossyScale;
            Quaternion rotation = t.rotation;
            Vector3 half = new Vector3(Mathf.Abs(localSize.x * scale.x), Mathf.Abs(localSize.y * scale.y),
                Mathf.Abs(localSize.z * scale.z)) * 0.5f;
            Vector3 ax = rotation * new Vector3(half.x, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, half.y, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, half.z);
            PhysicsShape shape = new PhysicsShape();
            shape.center = WorldCenter(t, localCenter);
            shape.extents = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return shape;
        }

        /// <summary>A sphere with local centre and radius; the radius grows with the largest scale axis.</summary>
        public static PhysicsShape Sphere(Transform t, Vector3 localCenter, float localRadius)
        {
            Vector3 scale = t.lossyScale;
            float factor = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            PhysicsShape shape = new PhysicsShape();
            shape.sphere = true;
            shape.center = WorldCenter(t, localCenter);
            shape.radius = Mathf.Abs(localRadius) * factor;
            shape.extents = new Vector3(shape.radius, shape.radius, shape.radius);
            return shape;
        }

        private static Vector3 WorldCenter(Transform t, Vector3 localCenter)
        {
            Vector3 scale = t.lossyScale;
            Vector3 scaled = new Vector3(localCenter.x * scale.x, localCenter.y * scale.y, localCenter.z * scale.z);
            return t.position + t.rotation * scaled;
        }

        /// <summary>The same shape moved by an offset.</summary>
        public PhysicsShape Moved(Vector3 offset)
        {
            PhysicsShape shape = this;
            shape.center = center + offset;
            return shape;
        }

        /// <summary>True when the two shapes overlap or touch (within a small tolerance).</summary>
        public static bool Overlap(PhysicsShape a, PhysicsShape b)
        {
            const float tolerance = 1e-3f;
            if (a.sphere && b.sphere)
            {
                float reach = a.radius + b.radius + tolerance;
                return (a.center - b.center).sqrMagnitude <= reach * reach;
            }
            if (a.sphere || b.sphere)
            {
                PhysicsShape ball = a.sphere ? a : b;
                PhysicsShape box = a.sphere ? b : a;
                Vector3 lo = box.min;
                Vector3 hi = box.max;
                Vector3 closest = new Vector3(
                    Mathf.Clamp(ball.center.x, lo.x, hi.x),
                    Mathf.Clamp(ball.center.y, lo.y, hi.y),
                    Mathf.Clamp(ball.center.z, lo.z, hi.z));
                float reach = ball.radius + tolerance;
                return (closest - ball.center).sqrMagnitude <= reach * reach;
            }
            Vector3 d = a.center - b.center;
            return Mathf.Abs(d.x) <= a.extents.x + b.extents.x + tolerance
                && Mathf.Abs(d.y) <= a.extents.y + b.extents.y + tolerance
                && Mathf.Abs(d.z) <= a.extents.z + b.extents.z + tolerance;
        }

        /// <summary>
        /// Where a ray (unit direction) enters the shape: distance and surface normal. A ray that starts
        /// inside the shape does not hit it, as in the engine.
        /// </summary>
        public bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (sphere)
            {
                Vector3 offset = origin - center;
                float b = Vector3.Dot(offset, direction);
                float c = offset.sqrMagnitude - radius * radius;
                if (c < 0f)
                {
                    return false;
                }
                float disc = b * b - c;
                if (disc < 0f || b > 0f)
                {
                    return false;
                }
                distance = -b - Mathf.Sqrt(disc);
                normal = (origin + direction * distance - center).normalized;
                return true;
            }
            Vector3 lo = min;
            Vector3 hi = max;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis);
                float dir = Axis(direction, axis);
                float l = Axis(lo, axis);
                float h = Axis(hi, axis);
                if (Mathf.Abs(dir) < 1e-12f)
                {
                    if (o < l || o > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (l - o) / dir;
                float t2 = (h - o) / dir;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    enterAxis = axis;
                }
                if (t2 < exit)
                {
                    exit = t2;
                }
                if (enter > exit)
                {
                    return false;
                }
            }
            if (enterAxis < 0 || enter < 0f)
            {
                return false;
            }
            distance = enter;
            float side = Axis(direction, enterAxis) > 0f ? -1f : 1f;
            normal = enterAxis == 0 ? new Vector3(side, 0f, 0f)
                : enterAxis == 1 ? new Vector3(0f, side, 0f) : new Vector3(0f, 0f, side);
            return true;
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }
    }
}
