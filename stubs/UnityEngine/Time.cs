// Stand-in for the Unity engine's Time: the clock that the host advances one fixed frame at a time.
namespace UnityEngine
{
    /// <summary>
    /// Game time as the host drives it: each frame adds Host.frameTime of real time and
    /// frameTime * timeScale of game time. Inside FixedUpdate, deltaTime is the fixed step.
    /// </summary>
    public static class Time
    {
        internal static float frameDelta;
        internal static float unscaledDelta;
        internal static double gameTime;
        internal static double realTime;
        internal static int frames;
        internal static bool inFixedStep;
        private static float fixedStep = 0.02f;
        private static float scale = 1f;

        /// <summary>Seconds of game time the current frame advanced (the fixed step inside FixedUpdate).</summary>
        public static float deltaTime
        {
            get { return inFixedStep ? fixedStep : frameDelta; }
        }

        /// <summary>Real seconds the current frame advanced.</summary>
        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        /// <summary>Seconds between FixedUpdate calls (default 0.02).</summary>
        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { fixedStep = value > 0.0001f ? value : 0.0001f; }
        }

        /// <summary>Game time in seconds since the start (scaled).</summary>
        public static float time
        {
            get { return (float)gameTime; }
        }

        /// <summary>How fast game time runs compared with real time (0 pauses it).</summary>
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        /// <summary>Real seconds since the start (not scaled).</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)realTime; }
        }

        /// <summary>Number of frames run so far.</summary>
        public static int frameCount
        {
            get { return frames; }
        }

        /// <summary>True once game time has reached the moment (with a little slack for rounding).</summary>
        internal static bool Reached(double moment)
        {
            return gameTime >= moment - 1e-6;
        }

        internal static void Reset()
        {
            frameDelta = 0f;
            unscaledDelta = 0f;
            gameTime = 0.0;
            realTime = 0.0;
            frames = 0;
            inFixedStep = false;
            fixedStep = 0.02f;
            scale = 1f;
        }
    }
}
