// Stand-in for the Unity engine's NavMeshAgent: walks straight to its destination at its speed, no navmesh.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Moves its object in a straight line towards the destination at speed units per second of game time,
    /// once per frame (after Update), turning to face the way it walks, until within stoppingDistance.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();

        [System.NonSerialized]
        private bool pathSet;
        [System.NonSerialized]
        private bool halted;
        [System.NonSerialized]
        private Vector3 target;
        [System.NonSerialized]
        private Vector3 currentVelocity;

        /// <summary>Registers the agent for the per-frame walk.</summary>
        public NavMeshAgent()
        {
            agents.Add(this);
        }

        /// <summary>Walking speed in units per second (default 3.5).</summary>
        public float speed { get; set; } = 3.5f;

        /// <summary>The agent stops this close to the destination.</summary>
        public float stoppingDistance { get; set; }

        /// <summary>The point walked to.</summary>
        public Vector3 destination
        {
            get { return pathSet ? target : transform.position; }
            set { SetDestination(value); }
        }

        /// <summary>Sets the point to walk to; always succeeds.</summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            pathSet = true;
            return true;
        }

        /// <summary>Forgets the destination.</summary>
        public void ResetPath()
        {
            pathSet = false;
            currentVelocity = Vector3.zero;
        }

        /// <summary>Stops walking (the destination is kept).</summary>
        public void Stop()
        {
            halted = true;
            currentVelocity = Vector3.zero;
        }

        /// <summary>Walks on after Stop.</summary>
        public void Resume()
        {
            halted = false;
        }

        /// <summary>Always false: paths are straight lines, known at once.</summary>
        public bool pathPending
        {
            get { return false; }
        }

        /// <summary>True while a destination is set.</summary>
        public bool hasPath
        {
            get { return pathSet; }
        }

        /// <summary>Straight-line distance left to the destination (0 without one).</summary>
        public float remainingDistance
        {
            get { return pathSet ? Vector3.Distance(transform.position, target) : 0f; }
        }

        /// <summary>The current velocity.</summary>
        public Vector3 velocity
        {
            get { return currentVelocity; }
        }

        private void Walk(float dt)
        {
            currentVelocity = Vector3.zero;
            if (!pathSet || halted || !isActiveAndEnabled || dt <= 0f)
            {
                return;
            }
            Vector3 here = transform.position;
            Vector3 offset = target - here;
            float distance = offset.magnitude;
            if (distance <= stoppingDistance || distance < 1e-4f)
            {
                return;
            }
            float step = speed * dt;
            float limit = distance - stoppingDistance;
            if (step > limit)
            {
                step = limit;
            }
            Vector3 dir = offset / distance;
            transform.position = here + dir * step;
            currentVelocity = dir * (step / dt);
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }

        /// <summary>Moves every live agent one frame.</summary>
        internal static void WalkAll(float dt)
        {
            foreach (NavMeshAgent a in agents.ToArray())
            {
                if (a.destroyed)
                {
                    agents.Remove(a);
                }
                else if (a.owner != null)
                {
                    a.Walk(dt);
                }
            }
        }

        internal static void Reset()
        {
            agents.Clear();
        }
    }
}
