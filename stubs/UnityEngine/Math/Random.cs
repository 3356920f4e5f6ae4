// Stand-in for the Unity engine: Random, written from Unity's documented behaviour.
// All members draw from one shared generator, which InitState reseeds.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Generator = new System.Random();

        public static void InitState(int seed)
        {
            lock (s_Lock) s_Generator = new System.Random(seed);
        }

        // 0..1, both ends included.
        public static float value
        {
            get
            {
                lock (s_Lock) return (float)(s_Generator.Next() / (double)(int.MaxValue - 1));
            }
        }

        // min included, max excluded; returns min when they are equal and swaps them when
        // min is greater.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive > maxExclusive)
            {
                int t = minInclusive; minInclusive = maxExclusive; maxExclusive = t;
            }
            lock (s_Lock) return s_Generator.Next(minInclusive, maxExclusive);
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = insideUnitSphere;
                    float sqr = p.sqrMagnitude;
                    if (sqr > 1e-4f) return p / (float)Math.Sqrt(sqr);
                }
            }
        }
    }
}
