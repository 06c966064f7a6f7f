// Stand-in for UnityEngine.Random (Unity engine), written for this project.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Max exclusive; with max below min the result lies in (max, min].
        public static int Range(int min, int max) =>
            min < max ? rng.Next(min, max) : min > max ? rng.Next(max + 1, min + 1) : min;

        // Both ends inclusive.
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, 16777217) / 16777216.0);
    }
}
