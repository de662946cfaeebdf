// Engine stand-in: UnityEngine.Random, pseudo-random numbers from System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        // Integer range: min inclusive, max exclusive; min when both are equal.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return generator.Next(minInclusive, maxExclusive);
            }
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            return maxExclusive + 1 + generator.Next(minInclusive - maxExclusive);
        }

        // Float range: both ends inclusive; the ends may be given in either order.
        public static float Range(float minInclusive, float maxInclusive)
        {
            const int steps = 1 << 24;
            float t = generator.Next(steps + 1) / (float)steps;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }
}
