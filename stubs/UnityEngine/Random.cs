// Stand-in for the Unity engine: Random, with Unity's bounds (int top excluded, float top included).
// Seeded from the clock as in Unity; Host.Reset seeds it with 0 so that runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static int s_seed = System.Environment.TickCount;
        static System.Random s_random = new System.Random(s_seed);

        public static int seed
        {
            get { return s_seed; }
            set { s_seed = value; s_random = new System.Random(value); }
        }

        public static int Range(int min, int max) { return max > min ? min + s_random.Next(max - min) : min; }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static float value { get { return s_random.Next(0x1000001) / (float)0x1000000; } }
    }
}
