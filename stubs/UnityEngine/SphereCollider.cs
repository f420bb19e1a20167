// Stand-in for the Unity engine's SphereCollider: a sphere given by a local centre and radius.
namespace UnityEngine
{
    /// <summary>
    /// A sphere collider. Its world radius is the radius times the largest axis of the transform's lossy scale.
    /// </summary>
    public class SphereCollider : Collider
    {
        /// <summary>The sphere centre in the object's local space.</summary>
        public Vector3 center { get; set; } = Vector3.zero;

        /// <summary>The sphere radius in the object's local space (default 0.5).</summary>
        public float radius { get; set; } = 0.5f;

        internal override PhysicsShape GetShape()
        {
            return PhysicsShape.Sphere(transform, center, radius);
        }
    }
}
