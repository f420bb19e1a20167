// Stand-in for the Unity engine's immediate-mode GUI: buttons answer the host's click, labels are recorded.
namespace UnityEngine
{
    /// <summary>
    /// GUI.Button returns true for the first button of the OnGUI pass whose text the host clicked
    /// (Host.ClickGUIButton); GUI.Label adds its text to Host.guiLabels. Nothing is drawn.
    /// </summary>
    public static class GUI
    {
        internal static string pendingClick;
        internal static string activeClick;

        /// <summary>A button; true when the host clicked a button with this text for this pass.</summary>
        public static bool Button(Rect position, string text)
        {
            if (activeClick != null && activeClick == text)
            {
                activeClick = null;
                return true;
            }
            return false;
        }

        /// <summary>A label; its text is recorded in Host.guiLabels.</summary>
        public static void Label(Rect position, string text)
        {
            Host.guiLabels.Add(text);
        }
    }
}
