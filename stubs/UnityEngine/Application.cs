// Stand-in for the Unity engine's Application: the loaded level's name and level changes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Level changes: LoadLevel records the name, destroys every object not kept by DontDestroyOnLoad (at the
    /// end of the current frame, or at once outside a frame), runs Host.levelLoaders[name] if there is one to
    /// build the level, then sends OnLevelWasLoaded(index) to the scripts.
    /// </summary>
    public static class Application
    {
        internal static string levelName = "";
        internal static int levelIndex;
        internal static string pendingLevel;
        private static readonly List<string> levelNames = new List<string>();

        /// <summary>The name of the level loaded last ("" before any).</summary>
        public static string loadedLevelName
        {
            get { return levelName; }
        }

        /// <summary>The index of the level loaded last (levels are numbered in the order first loaded).</summary>
        public static int loadedLevel
        {
            get { return levelIndex; }
        }

        /// <summary>Always false: this is not the editor.</summary>
        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>Always true: the game is running.</summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>Loads the named level (see the class summary).</summary>
        public static void LoadLevel(string name)
        {
            if (Host.inFrame)
            {
                pendingLevel = name;
            }
            else
            {
                LoadNow(name);
            }
        }

        internal static void LoadNow(string name)
        {
            pendingLevel = null;
            Scene.DestroyForLevelLoad();
            levelName = name ?? "";
            int index = levelNames.IndexOf(levelName);
            if (index < 0)
            {
                levelNames.Add(levelName);
                index = levelNames.Count - 1;
            }
            levelIndex = index;
            Action loader;
            if (name != null && Host.levelLoaders.TryGetValue(name, out loader) && loader != null)
            {
                try
                {
                    loader();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && Scene.IsLive(mb.owner) && Messages.Has(mb, "OnLevelWasLoaded"))
                {
                    Messages.Send(mb, "OnLevelWasLoaded", index);
                }
            }
        }

        internal static void Reset()
        {
            levelName = "";
            levelIndex = 0;
            pendingLevel = null;
            levelNames.Clear();
        }
    }
}
