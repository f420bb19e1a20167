// Stand-in for the Unity engine's BoxCollider: a box given by a local centre and size, kept axis-aligned in world space.
namespace UnityEngine
{
    /// <summary>
    /// A box collider. Its world box is the centre and size scaled by the transform's lossy scale, placed at
    /// the transform and widened to stay axis-aligned when the transform is turned.
    /// </summary>
    public class BoxCollider : Collider
    {
        /// <summary>The box centre in the object's local space.</summary>
        public Vector3 center { get; set; } = Vector3.zero;

        /// <summary>The box size in the object's local space (default one unit on each axis).</summary>
        public Vector3 size { get; set; } = Vector3.one;

        internal override PhysicsShape GetShape()
        {
            return PhysicsShape.Box(transform, center, size);
        }
    }
}
