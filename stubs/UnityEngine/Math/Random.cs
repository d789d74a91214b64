// Stand-in for UnityEngine.Random: Unity's static random API backed by System.Random (int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        public static float value => (float)(s_Random.Next(0, 0x1000001) / (double)0x1000000);

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive >= maxExclusive) return minInclusive;
            return s_Random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    }
}
