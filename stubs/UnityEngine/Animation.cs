// Stand-in for the Unity engine's legacy Animation and AnimationState: which clip plays, no bones move.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the state of named animations: a state exists for any name asked for (length 1 s unless a
    /// clip was added with AddClip). Play/CrossFade make a clip the playing one; a WrapMode.Once clip stops
    /// playing after length / speed seconds of game time, others play until stopped.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();
        [System.NonSerialized]
        private AnimationState playing;

        /// <summary>The state of the named animation (created on first use).</summary>
        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        private AnimationState State(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            AnimationState state = new AnimationState(name, 1f);
            states.Add(state);
            return state;
        }

        /// <summary>Adds a clip under a name (its length becomes the state's length).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = State(newName);
            s.clip = clip;
            if (clip != null)
            {
                s.length = clip.length;
            }
        }

        /// <summary>Plays the named animation at once.</summary>
        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>Plays the named animation at once (the mode makes no difference here).</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation);
            if (playing != null && playing != s)
            {
                playing.Halt();
            }
            playing = s;
            s.Begin();
            return true;
        }

        /// <summary>Fades to the named animation (it becomes the playing one at once).</summary>
        public void CrossFade(string animation)
        {
            AnimationState s = State(animation);
            if (playing == s && s.running)
            {
                return;
            }
            Play(animation);
        }

        /// <summary>Stops all animations.</summary>
        public void Stop()
        {
            if (playing != null)
            {
                playing.Halt();
            }
            playing = null;
        }

        /// <summary>True while the named animation plays.</summary>
        public bool IsPlaying(string name)
        {
            return playing != null && playing.name == name && playing.running;
        }

        /// <summary>True while any animation plays.</summary>
        public bool isPlaying
        {
            get { return playing != null && playing.running; }
        }

        /// <summary>The animation states.</summary>
        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }
    }

    /// <summary>The playback settings and progress of one named animation.</summary>
    [System.Serializable]
    public class AnimationState
    {
        internal AnimationClip clip;
        private bool active;
        private double startTime;

        private AnimationState()
        {
        }

        internal AnimationState(string name, float length)
        {
            this.name = name;
            this.length = length;
            speed = 1f;
        }

        /// <summary>The animation's name.</summary>
        public string name { get; set; }

        /// <summary>Length in seconds.</summary>
        public float length { get; internal set; }

        /// <summary>Playback speed (1 = normal).</summary>
        public float speed { get; set; }

        /// <summary>The layer (higher layers override lower ones in the engine).</summary>
        public int layer { get; set; }

        /// <summary>What happens at the end of the animation.</summary>
        public WrapMode wrapMode { get; set; }

        internal bool running
        {
            get
            {
                if (!active)
                {
                    return false;
                }
                if (wrapMode == WrapMode.Once && speed > 0f && (Time.gameTime - startTime) * speed >= length - 1e-6)
                {
                    active = false;
                }
                return active;
            }
        }

        internal void Begin()
        {
            active = true;
            startTime = Time.gameTime;
        }

        internal void Halt()
        {
            active = false;
        }

        /// <summary>True when the state exists.</summary>
        public static implicit operator bool(AnimationState exists)
        {
            return exists != null;
        }
    }
}
