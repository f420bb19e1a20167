// Stand-in for the Unity engine's GeometryUtility: a camera's six view planes and the box-against-planes test.
namespace UnityEngine
{
    /// <summary>
    /// View-volume helpers that agree with Camera's projection.
    /// </summary>
    public static class GeometryUtility
    {
        /// <summary>
        /// The camera's view volume as six planes with normals pointing inwards: left, right, bottom, top,
        /// near, far.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 eye = t.position;
            Vector3 forward = t.rotation * Vector3.forward;
            Vector3 right = t.rotation * Vector3.right;
            Vector3 up = t.rotation * Vector3.up;
            Plane[] planes = new Plane[6];
            if (camera.orthographic)
            {
                float halfHeight = camera.orthographicSize;
                float halfWidth = halfHeight * camera.aspect;
                planes[0] = new Plane(right, eye - right * halfWidth);
                planes[1] = new Plane(-right, eye + right * halfWidth);
                planes[2] = new Plane(up, eye - up * halfHeight);
                planes[3] = new Plane(-up, eye + up * halfHeight);
            }
            else
            {
                // A side plane holds the eye and the view edge (forward +- slope * side axis); its inward
                // normal is the side axis tilted forward by the same slope.
                float slopeY = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
                float slopeX = slopeY * camera.aspect;
                planes[0] = new Plane((right + forward * slopeX).normalized, eye);
                planes[1] = new Plane((-right + forward * slopeX).normalized, eye);
                planes[2] = new Plane((up + forward * slopeY).normalized, eye);
                planes[3] = new Plane((-up + forward * slopeY).normalized, eye);
            }
            planes[4] = new Plane(forward, eye + forward * camera.nearClipPlane);
            planes[5] = new Plane(-forward, eye + forward * camera.farClipPlane);
            return planes;
        }

        /// <summary>
        /// True when the box is inside or touches the volume, that is when for every plane the box corner
        /// furthest along the plane's normal is on the inner side.
        /// </summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 center = bounds.center;
            Vector3 extents = bounds.extents;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                Vector3 corner = new Vector3(
                    center.x + (n.x >= 0f ? extents.x : -extents.x),
                    center.y + (n.y >= 0f ? extents.y : -extents.y),
                    center.z + (n.z >= 0f ? extents.z : -extents.z));
                if (plane.GetDistanceToPoint(corner) < 0f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
