// Stand-in for the Unity engine's Touch and TouchPhase: a finger on the screen, as the host reports it.
namespace UnityEngine
{
    /// <summary>The stage a touch is in.</summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>A finger on the screen: id, position in pixels and phase (the host builds these).</summary>
    public struct Touch
    {
        private readonly int finger;
        private readonly Vector2 pos;
        private readonly TouchPhase touchPhase;

        /// <summary>Creates a touch (host side).</summary>
        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            finger = fingerId;
            pos = position;
            touchPhase = phase;
        }

        /// <summary>The finger's id.</summary>
        public int fingerId
        {
            get { return finger; }
        }

        /// <summary>Screen position in pixels.</summary>
        public Vector2 position
        {
            get { return pos; }
        }

        /// <summary>The touch's phase.</summary>
        public TouchPhase phase
        {
            get { return touchPhase; }
        }
    }
}
