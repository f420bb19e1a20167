// Stand-in for the Unity engine's AudioClip: a named sound with a length, no samples.
namespace UnityEngine
{
    /// <summary>A sound. Only its length matters here (0 unless loaded from a real .wav or set by the host).</summary>
    public class AudioClip : Object
    {
        /// <summary>Length in seconds (settable: host side).</summary>
        public float length { get; set; }
    }
}
