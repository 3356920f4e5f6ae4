// Stand-in for the Unity engine: Random, written from Unity's documented behaviour.
// All members draw from one shared generator.

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object s_Lock = new object();
        private static System.Random s_Generator = new System.Random();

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
    }
}
