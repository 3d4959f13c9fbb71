// Stand-in for the Unity engine: Time, advanced by Host.Step.
namespace UnityEngine
{
    public static class Time
    {
        static double s_time;
        static float s_delta;
        static int s_frame;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_delta * timeScale; } }
        /// <summary>
        /// This is the stepped clock, the same as time, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_time; } }
        public static int frameCount { get { return s_frame; } }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            s_frame++;
            s_delta = dt;
            s_time += dt;
        }

        internal static void ResetTime()
        {
            s_time = 0;
            s_delta = 0f;
            s_frame = 0;
            timeScale = 1f;
        }
    }
}
