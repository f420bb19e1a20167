// Stand-in for the Unity engine's Camera: perspective and orthographic projection between world, viewport and screen, no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A camera at its transform looking along its forward axis. Viewport points run 0..1 from the bottom-left,
    /// screen points are viewport points in pixels, and z is the distance along the camera's forward axis.
    /// </summary>
    public class Camera : Behaviour
    {
        private float aspectSet;

        /// <summary>The vertical field of view in degrees (perspective).</summary>
        public float fieldOfView { get; set; } = 60f;

        /// <summary>True for an orthographic camera.</summary>
        public bool orthographic { get; set; }

        /// <summary>Half the view height in world units (orthographic).</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Distance of the near clip plane; rays from the screen start there.</summary>
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>Distance of the far clip plane.</summary>
        public float farClipPlane { get; set; } = 1000f;

        /// <summary>Drawing order among cameras.</summary>
        public float depth { get; set; }

        /// <summary>Width divided by height: the screen's unless set.</summary>
        public float aspect
        {
            get { return aspectSet > 0f ? aspectSet : pixelWidth / pixelHeight; }
            set { aspectSet = value; }
        }

        /// <summary>The width of the view in pixels (the screen's).</summary>
        public float pixelWidth
        {
            get { return Screen.width; }
        }

        /// <summary>The height of the view in pixels (the screen's).</summary>
        public float pixelHeight
        {
            get { return Screen.height; }
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in allCameras)
                {
                    if (camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>The same as main (the older name).</summary>
        public static Camera mainCamera
        {
            get { return main; }
        }

        /// <summary>The enabled cameras of active objects.</summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Object found in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera camera = found as Camera;
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy)
                    {
                        cameras.Add(camera);
                    }
                }
                return cameras.ToArray();
            }
        }

        /// <summary>Half the view's width and height at distance z along forward.</summary>
        private Vector2 HalfView(float z)
        {
            float halfHeight = orthographic
                ? orthographicSize
                : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        /// <summary>A world point as a viewport point (x, y in 0..1 on screen, z = distance along forward).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z;
            Vector2 half = HalfView(orthographic || Mathf.Abs(z) > 1e-7f ? z : 1e-7f);
            return new Vector3(0.5f + 0.5f * local.x / half.x, 0.5f + 0.5f * local.y / half.y, z);
        }

        /// <summary>A world point as a screen point in pixels (z = distance along forward).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
        }

        /// <summary>A viewport point (z = distance along forward) as a world point.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y,
                position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>A screen point in pixels as a viewport point.</summary>
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        /// <summary>A screen point in pixels (z = distance along forward) as a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        /// <summary>
        /// The ray through a screen point: from the near plane, away from the camera (along forward when
        /// orthographic).
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            Vector3 origin = ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, nearClipPlane));
            Vector3 direction = orthographic
                ? transform.rotation * Vector3.forward
                : ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, 1f)) - transform.position;
            return new Ray(origin, direction);
        }
    }
}
