// Stand-in for UnityEngine.Random, seeded by the setting RANDOM_SEED when it is set.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng;

        internal static void Seed()
        {
            int seed;
            string s = Environment.GetEnvironmentVariable("RANDOM_SEED");
            rng = int.TryParse(s, out seed) ? new System.Random(seed) : new System.Random();
        }

        static System.Random Rng
        {
            get
            {
                if (rng == null)
                {
                    Seed();
                }
                return rng;
            }
        }

        // Upper bound excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            return max <= min ? min : Rng.Next(min, max);
        }

        // Both bounds included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static float value
        {
            get { return (float)(Rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
        }
    }
}
