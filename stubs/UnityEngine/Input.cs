// Stand-in for the Unity engine's Input: keys, buttons, axes, mouse and touches as the host sets them.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Reads the input state that the test or start sets through Host.SetKey, SetButton, SetAxis,
    /// SetMouseButton, mousePosition and touches. "Down"/"Up" are true for the frame after the change.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttonsHeld = new HashSet<string>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static readonly HashSet<string> buttonsUp = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>True while the key is held.</summary>
        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }

        /// <summary>True in the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>True in the frame the key was released.</summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        /// <summary>True while the named button is held.</summary>
        public static bool GetButton(string buttonName)
        {
            return buttonsHeld.Contains(buttonName);
        }

        /// <summary>True in the frame the named button went down.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        /// <summary>True in the frame the named button was released.</summary>
        public static bool GetButtonUp(string buttonName)
        {
            return buttonsUp.Contains(buttonName);
        }

        /// <summary>The named axis (-1..1), 0 unless the host set it.</summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>The named axis without smoothing (the same value here).</summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        /// <summary>True while the mouse button (0 left, 1 right, 2 middle) is held.</summary>
        public static bool GetMouseButton(int button)
        {
            return keysHeld.Contains(KeyCode.Mouse0 + button);
        }

        /// <summary>True in the frame the mouse button went down.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return keysDown.Contains(KeyCode.Mouse0 + button);
        }

        /// <summary>True in the frame the mouse button was released.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return keysUp.Contains(KeyCode.Mouse0 + button);
        }

        /// <summary>The mouse position in pixels (bottom-left origin).</summary>
        public static Vector3 mousePosition
        {
            get { return Host.mousePosition; }
        }

        /// <summary>The touches the host reports.</summary>
        public static Touch[] touches
        {
            get { return Host.touches != null ? (Touch[])Host.touches.Clone() : new Touch[0]; }
        }

        /// <summary>Number of touches.</summary>
        public static int touchCount
        {
            get { return Host.touches != null ? Host.touches.Length : 0; }
        }

        internal static void SetKey(KeyCode key, bool held)
        {
            if (held && keysHeld.Add(key))
            {
                keysDown.Add(key);
            }
            else if (!held && keysHeld.Remove(key))
            {
                keysUp.Add(key);
            }
        }

        internal static void SetButton(string name, bool held)
        {
            if (held && buttonsHeld.Add(name))
            {
                buttonsDown.Add(name);
            }
            else if (!held && buttonsHeld.Remove(name))
            {
                buttonsUp.Add(name);
            }
        }

        /// <summary>End of frame: the "this frame" flags are over.</summary>
        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        internal static void Reset()
        {
            keysHeld.Clear();
            buttonsHeld.Clear();
            axes.Clear();
            EndFrame();
        }
    }
}
