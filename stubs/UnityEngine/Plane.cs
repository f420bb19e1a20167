// Stand-in for the Unity engine's Plane (normal and distance from the origin).
namespace UnityEngine
{
    /// <summary>A plane: the points p with Dot(normal, p) + distance == 0.</summary>
    public struct Plane
    {
        private Vector3 m_normal;
        private float m_distance;

        /// <summary>Plane through inPoint with the given normal (normalized).</summary>
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_normal = inNormal.normalized;
            m_distance = -Vector3.Dot(m_normal, inPoint);
        }

        public Plane(Vector3 inNormal, float d)
        {
            m_normal = inNormal.normalized;
            m_distance = d;
        }

        /// <summary>Plane through three points; clockwise seen from the front side.</summary>
        public Plane(Vector3 a, Vector3 b, Vector3 c)
        {
            m_normal = Vector3.Cross(b - a, c - a).normalized;
            m_distance = -Vector3.Dot(m_normal, a);
        }

        public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
        public float distance { get { return m_distance; } set { m_distance = value; } }

        /// <summary>Signed distance; positive on the side the normal points to.</summary>
        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(m_normal, point) + m_distance; }

        public bool GetSide(Vector3 point) { return GetDistanceToPoint(point) > 0f; }

        /// <summary>Intersects the ray with the plane; enter is the distance along the ray (0 when parallel).</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_normal);
            float ndot = -Vector3.Dot(ray.origin, m_normal) - m_distance;
            if (Mathf.Approximately(vdot, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
