// Stand-in for the Unity engine's small enums: PlayMode, WrapMode, Space, SendMessageOptions.
namespace UnityEngine
{
    /// <summary>How Animation.Play treats the other animations.</summary>
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    /// <summary>What an animation does at its end.</summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>The axes a Transform moves or turns in.</summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>Whether SendMessage reports a missing receiver.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
