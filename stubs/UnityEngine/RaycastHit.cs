// Stand-in for the Unity engine's RaycastHit: what a ray struck, where, and the surface normal there.
namespace UnityEngine
{
    /// <summary>
    /// The result of a raycast: the point and normal on the struck collider and the distance along the ray.
    /// </summary>
    public struct RaycastHit
    {
        private Collider hitCollider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        /// <summary>The world point where the ray entered the collider.</summary>
        public Vector3 point { get; set; }

        /// <summary>The outward surface normal at the point.</summary>
        public Vector3 normal { get; set; }

        /// <summary>The distance from the ray origin to the point.</summary>
        public float distance { get; set; }

        /// <summary>The collider that was struck (null for an empty hit).</summary>
        public Collider collider
        {
            get { return hitCollider; }
        }

        /// <summary>The transform of the struck collider.</summary>
        public Transform transform
        {
            get { return hitCollider != null ? hitCollider.transform : null; }
        }

        /// <summary>The Rigidbody the struck collider belongs to, if any.</summary>
        public Rigidbody rigidbody
        {
            get { return hitCollider != null ? hitCollider.attachedRigidbody : null; }
        }
    }
}
