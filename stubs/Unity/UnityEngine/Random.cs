// Stand-in for Unity's UnityEngine.Random: one shared generator (InitState seeds it anew); Range(int,int) excludes the
// maximum, Range(float,float) includes it.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random Generator = new System.Random();
        static readonly object Gate = new object();

        public static void InitState(int seed)
        {
            lock (Gate)
            {
                // Seeding gives System.Random's sequence, not the one Unity gives for that seed.
                Generator = new System.Random(seed);
            }
        }

        public static float value
        {
            get
            {
                lock (Gate)
                {
                    return (float)(Generator.Next(0, 16777217) / 16777216.0);
                }
            }
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            lock (Gate)
            {
                return Generator.Next(minInclusive, maxExclusive);
            }
        }

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    }
}
