/*
 * Picks a camera by projection type from Camera.allCameras, which lists the enabled cameras.
 */
using UnityEngine;

public static class CameraSelector
{
    /***********************************************************/
    public static Camera GetOrtho()
    {
        // Keeps the last orthographic camera in the list rather than the first, and returns null
        // after a log message when there is none.
        Camera cam = null;
        for (int i = 0; i < Camera.allCameras.Length; ++i)
        {
            if (Camera.allCameras[i].orthographic)
                cam = Camera.allCameras[i];
        }
        if (cam == null)
            Debug.Log("No ortho camera found");
        return cam;
    }

    /***********************************************************/
    public static Camera GetPerspective()
    {
        // Same scan for the last perspective camera, returning null without any log when none is
        // found.
        Camera cam = null;
        for (int i = 0; i < Camera.allCameras.Length; ++i)
        {
            if (Camera.allCameras[i].orthographic == false)
                cam = Camera.allCameras[i];
        }
        return cam;
    }
}
