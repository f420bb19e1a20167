// Stand-in for the Unity engine's AudioListener: the global volume, no sound.
namespace UnityEngine
{
    /// <summary>The ears of the scene; only the global volume is kept.</summary>
    public class AudioListener : Behaviour
    {
        internal static float globalVolume = 1f;

        /// <summary>The master volume 0..1 (default 1).</summary>
        public static float volume
        {
            get { return globalVolume; }
            set { globalVolume = value; }
        }
    }
}
