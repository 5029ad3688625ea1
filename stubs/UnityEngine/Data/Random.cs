// Stand-in for the Unity engine (UnityEngine): plain, in-process; not the real engine.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // 0 to 1, both included.
        public static float value
        {
            get { return rng.Next(0, 16777217) / 16777216f; }
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // Top excluded; if max < min, Unity gives (max, min].
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return rng.Next(min, max);
            }
            if (min > max)
            {
                return min - rng.Next(0, min - max);
            }
            return min;
        }
    }
}
