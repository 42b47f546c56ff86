// Stand-in for UnityEngine.Random: seedable (InitState); the same seed gives the same run. Seed 0 at start and at Engine.Reset.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random sRandom = new System.Random(0);

        public static void InitState(int seed) => sRandom = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return minInclusive + sRandom.Next(maxExclusive - minInclusive);
            if (maxExclusive < minInclusive) return minInclusive - sRandom.Next(minInclusive - maxExclusive);
            return minInclusive;
        }

        /// <summary>
        /// Never returns maxInclusive, since NextDouble is below 1; Unity's float Range can return
        /// either end.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)sRandom.NextDouble() * (maxInclusive - minInclusive);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
