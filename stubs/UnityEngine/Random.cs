// Stand-in for the Unity engine's Random (seedable pseudo-random numbers).
namespace UnityEngine
{
    /// <summary>Pseudo-random numbers; set seed to make a run repeatable.</summary>
    public static class Random
    {
        private static int s_seed = System.Environment.TickCount;
        private static System.Random s_rng = new System.Random(s_seed);

        /// <summary>Seed of the generator; setting it restarts the sequence.</summary>
        public static int seed
        {
            get { return s_seed; }
            set
            {
                s_seed = value;
                s_rng = new System.Random(value);
            }
        }

        /// <summary>A number in [0,1], both ends inclusive.</summary>
        public static float value
        {
            get { return s_rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
        }

        /// <summary>A float in [min,max], both ends inclusive.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int in [min,max), max excluded; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return min + s_rng.Next(max - min);
            }
            return min - s_rng.Next(min - max);
        }
    }
}
