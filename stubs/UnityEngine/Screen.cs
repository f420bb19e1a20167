// Stand-in for the Unity engine's Screen: the window size the host sets, and the cursor flag.
namespace UnityEngine
{
    /// <summary>Screen size in pixels (Host.screenWidth/screenHeight, 1280x720 by default).</summary>
    public static class Screen
    {
        internal static bool cursorShown = true;

        /// <summary>Width in pixels.</summary>
        public static int width
        {
            get { return Host.screenWidth; }
        }

        /// <summary>Height in pixels.</summary>
        public static int height
        {
            get { return Host.screenHeight; }
        }

        /// <summary>Legacy: whether the mouse cursor is shown (kept, nothing drawn).</summary>
        public static bool showCursor
        {
            get { return cursorShown; }
            set { cursorShown = value; }
        }
    }
}
