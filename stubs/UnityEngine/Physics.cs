// Stand-in for the Unity engine's Physics: axis-aligned boxes and spheres, raycasts, gravity, enter messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plain physics over the enabled colliders of active objects: rays against boxes and spheres, bodies that
    /// fall and rest on what they land on, and OnTriggerEnter / OnCollisionEnter once when two colliders begin
    /// to overlap.
    /// </summary>
    public static class Physics
    {
        /// <summary>Layer 2, "Ignore Raycast", as a mask.</summary>
        public const int IgnoreRaycastLayer = 1 << 2;

        /// <summary>Every layer except "Ignore Raycast": the mask a raycast uses when none is given.</summary>
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>Every layer.</summary>
        public const int AllLayers = ~0;

        /// <summary>The acceleration applied to bodies that use gravity.</summary>
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>Pairs of colliders (by instance id) that overlapped at the end of the last step.</summary>
        private static HashSet<long> overlapping = new HashSet<long>();

        /// <summary>
        /// Casts a ray from origin along direction and reports the nearest collider it enters within distance
        /// whose layer is in layerMask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = Cast(origin, direction, distance, layerMask, true);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        /// <summary>Casts the ray and reports the nearest collider it enters within distance (see above).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        /// <summary>Every collider the ray enters within distance whose layer is in layerMask, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, distance, layerMask, false);
        }

        /// <summary>Every collider the ray enters within distance whose layer is in layerMask, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, distance, layerMask, false);
        }

        private static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask,
            bool nearestOnly)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f || maxDistance < 0f)
            {
                return hits.ToArray();
            }
            Vector3 unit = direction.normalized;
            foreach (Collider collider in LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (!collider.GetShape().Raycast(origin, unit, out distance, out normal) || distance > maxDistance)
                {
                    continue;
                }
                RaycastHit hit = new RaycastHit(collider, origin + unit * distance, normal, distance);
                if (nearestOnly && hits.Count > 0)
                {
                    if (distance < hits[0].distance)
                    {
                        hits[0] = hit;
                    }
                    continue;
                }
                hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>The enabled colliders of active objects.</summary>
        private static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (Object found in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider collider = found as Collider;
                if (collider != null && collider.IsLive)
                {
                    live.Add(collider);
                }
            }
            return live;
        }

        /// <summary>
        /// One physics step, run by the host after each FixedUpdate: moves the non-kinematic bodies (a falling
        /// body that reaches the top of a solid collider rests on it), then sends the enter messages for pairs
        /// that began to overlap, triggers first.
        /// </summary>
        internal static void Simulate(float dt)
        {
            List<Collider> colliders = LiveColliders();
            foreach (Object found in Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                Rigidbody body = found as Rigidbody;
                if (body != null && body.gameObject.activeInHierarchy)
                {
                    Move(body, colliders, dt);
                }
            }
            DetectBegins(LiveColliders());
        }

        private static void Move(Rigidbody body, List<Collider> colliders, float dt)
        {
            List<Collider> own = new List<Collider>();
            List<Collider> others = new List<Collider>();
            foreach (Collider collider in colliders)
            {
                if (collider.isTrigger)
                {
                    continue;
                }
                if (collider.attachedRigidbody == body)
                {
                    own.Add(collider);
                }
                else
                {
                    others.Add(collider);
                }
            }
            float[] bottomsBefore = new float[own.Count];
            for (int i = 0; i < own.Count; i++)
            {
                bottomsBefore[i] = own[i].GetShape().min.y;
            }
            if (!body.Integrate(dt) || body.velocity.y >= 0f || own.Count == 0)
            {
                return;
            }
            const float tolerance = 1e-3f;
            float lift = 0f;
            bool landed = false;
            for (int i = 0; i < own.Count; i++)
            {
                PhysicsShape shape = own[i].GetShape();
                foreach (Collider other in others)
                {
                    PhysicsShape ground = other.GetShape();
                    float top = ground.max.y;
                    float bottom = shape.min.y;
                    if (bottomsBefore[i] < top - tolerance || bottom >= top)
                    {
                        continue;
                    }
                    float needed = top - bottom;
                    if (PhysicsShape.Overlap(shape.Moved(new Vector3(0f, needed, 0f)), ground) && needed > lift)
                    {
                        lift = needed;
                        landed = true;
                    }
                }
            }
            if (landed)
            {
                body.transform.position += new Vector3(0f, lift, 0f);
                body.velocity = Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
        }

        private static void DetectBegins(List<Collider> colliders)
        {
            int count = colliders.Count;
            PhysicsShape[] shapes = new PhysicsShape[count];
            Rigidbody[] bodies = new Rigidbody[count];
            int[] ids = new int[count];
            for (int i = 0; i < count; i++)
            {
                shapes[i] = colliders[i].GetShape();
                bodies[i] = colliders[i].attachedRigidbody;
                ids[i] = colliders[i].GetInstanceID();
            }
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> triggerBegins = new List<Collider[]>();
            List<Collider[]> collisionBegins = new List<Collider[]>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (bodies[i] == null && bodies[j] == null && !trigger)
                    {
                        continue;
                    }
                    if ((bodies[i] != null && bodies[i] == bodies[j]) || a.gameObject == b.gameObject)
                    {
                        continue;
                    }
                    if (!PhysicsShape.Overlap(shapes[i], shapes[j]))
                    {
                        continue;
                    }
                    long key = PairKey(ids[i], ids[j]);
                    now.Add(key);
                    if (!overlapping.Contains(key))
                    {
                        (trigger ? triggerBegins : collisionBegins).Add(new Collider[] { a, b });
                    }
                }
            }
            overlapping = now;
            foreach (Collider[] pair in triggerBegins)
            {
                Notify(pair[0], "OnTriggerEnter", pair[1]);
                Notify(pair[1], "OnTriggerEnter", pair[0]);
            }
            foreach (Collider[] pair in collisionBegins)
            {
                Notify(pair[0], "OnCollisionEnter", new Collision(pair[1]));
                Notify(pair[1], "OnCollisionEnter", new Collision(pair[0]));
            }
        }

        private static long PairKey(int a, int b)
        {
            int low = Math.Min(a, b);
            int high = Math.Max(a, b);
            return ((long)low << 32) | (uint)high;
        }

        /// <summary>Sends the message to the collider's object and, when it differs, to its body's object.</summary>
        private static void Notify(Collider self, string message, object argument)
        {
            if (self == null)
            {
                return;
            }
            GameObject owner = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            Send(owner, message, argument);
            if (body != null && body.gameObject != owner)
            {
                Send(body.gameObject, message, argument);
            }
        }

        private static void Send(GameObject target, string message, object argument)
        {
            if (target != null && target.activeInHierarchy)
            {
                Host.SendMessage(target, message, argument);
            }
        }
    }
}
