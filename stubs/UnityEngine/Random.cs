// Stand-in for UnityEngine's Random: one generator, a new seed each run.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return generator.Next(0, 16777217) / 16777216f; }
        }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // The top is excluded; an empty range gives min.
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
    }
}
