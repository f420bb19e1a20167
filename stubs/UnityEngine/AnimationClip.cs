// Stand-in for the Unity engine's AnimationClip: a named animation with a length, no curves.
namespace UnityEngine
{
    /// <summary>An animation; only its length matters here.</summary>
    public class AnimationClip : Object
    {
        /// <summary>Length in seconds (default 1; settable: host side).</summary>
        public float length { get; set; } = 1f;
    }
}
