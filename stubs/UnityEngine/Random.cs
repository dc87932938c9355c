// Stand-in for the Unity engine's Random.
namespace UnityEngine
{
    public static class Random
    {
        static int currentSeed = System.Environment.TickCount;
        static System.Random rng = new System.Random(currentSeed);

        // Setting the seed restarts the sequence, so runs can be repeated.
        public static int seed
        {
            get => currentSeed;
            set { currentSeed = value; rng = new System.Random(value); }
        }

        // 0..1, both ends included.
        public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        // min..max, both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // min..max-1; min when max <= min.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }
}
