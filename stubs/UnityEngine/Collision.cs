// Stand-in for the Unity engine's Collision: what OnCollisionEnter receives about the other collider.
namespace UnityEngine
{
    /// <summary>
    /// Describes a collision as seen from one of the two objects: the collider it ran into.
    /// </summary>
    public class Collision
    {
        private readonly Collider other;

        internal Collision(Collider other)
        {
            this.other = other;
        }

        /// <summary>The other object's collider.</summary>
        public Collider collider
        {
            get { return other; }
        }

        /// <summary>The other collider's GameObject.</summary>
        public GameObject gameObject
        {
            get { return other != null ? other.gameObject : null; }
        }

        /// <summary>The other collider's Transform.</summary>
        public Transform transform
        {
            get { return other != null ? other.transform : null; }
        }
    }
}
