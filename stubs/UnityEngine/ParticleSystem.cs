// Stand-in for the Unity engine's ParticleSystem: playing or not, no particles.
namespace UnityEngine
{
    /// <summary>A particle effect; only whether it plays is kept.</summary>
    public class ParticleSystem : Component
    {
        [System.NonSerialized]
        private bool playing;

        /// <summary>True after Play until Stop.</summary>
        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Starts the effect.</summary>
        public void Play()
        {
            playing = true;
        }

        /// <summary>Stops the effect.</summary>
        public void Stop()
        {
            playing = false;
        }
    }
}
