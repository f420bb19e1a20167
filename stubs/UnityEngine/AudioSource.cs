// Stand-in for the Unity engine's AudioSource: which clip plays, volume and position in time, no sound.
namespace UnityEngine
{
    /// <summary>
    /// Plays a clip (silently): after Play, isPlaying stays true until clip.length seconds of real time have
    /// passed (a 0-length clip stops the next frame) unless loop is set. playOnAwake plays the clip when the
    /// object first becomes active.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [System.NonSerialized]
        private bool playing;
        [System.NonSerialized]
        private bool paused;
        [System.NonSerialized]
        private double startReal;
        [System.NonSerialized]
        private int playFrame;
        [System.NonSerialized]
        private float pausedAt;

        /// <summary>The clip to play.</summary>
        public AudioClip clip { get; set; }

        /// <summary>Volume 0..1 (default 1).</summary>
        public float volume { get; set; } = 1f;

        /// <summary>Whether the clip repeats.</summary>
        public bool loop { get; set; }

        /// <summary>Whether the clip plays when the object first becomes active (default true).</summary>
        public bool playOnAwake { get; set; } = true;

        /// <summary>True while the clip plays (see the class summary).</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null)
                {
                    return false;
                }
                if (loop || Time.frameCount == playFrame)
                {
                    return true;
                }
                return Time.realTime - startReal < clip.length - 1e-6;
            }
        }

        /// <summary>Playback position in seconds.</summary>
        public float time
        {
            get
            {
                if (paused)
                {
                    return pausedAt;
                }
                if (!playing || clip == null)
                {
                    return 0f;
                }
                float t = (float)(Time.realTime - startReal);
                if (loop && clip.length > 0f)
                {
                    t %= clip.length;
                }
                return clip.length > 0f && t > clip.length ? clip.length : t;
            }
            set
            {
                if (paused)
                {
                    pausedAt = value;
                }
                else
                {
                    startReal = Time.realTime - value;
                }
            }
        }

        /// <summary>Plays the clip from the start.</summary>
        public void Play()
        {
            playing = true;
            paused = false;
            startReal = Time.realTime;
            playFrame = Time.frameCount;
        }

        /// <summary>Pauses, keeping the position.</summary>
        public void Pause()
        {
            if (isPlaying)
            {
                pausedAt = time;
                paused = true;
            }
        }

        /// <summary>Stops playing.</summary>
        public void Stop()
        {
            playing = false;
            paused = false;
        }

        /// <summary>Plays a clip at a position once (recorded in Host.playedClips).</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        /// <summary>Plays a clip at a position once with a volume (recorded in Host.playedClips).</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Host.playedClips.Add(clip);
        }

        internal override void EngineAwake()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }
    }
}
