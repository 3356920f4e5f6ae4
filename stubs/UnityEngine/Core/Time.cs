// Stand-in for the Unity engine: Time, stepped by the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        static double s_UnscaledTime;
        static float s_TimeScale = 1f;
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static int s_FrameCount;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            // This stub sums the host's frame steps; in Unity this is wall-clock time.
            get { return (float)s_UnscaledTime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void BeginFrame(float step)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = step;
            s_DeltaTime = step * s_TimeScale;
            s_UnscaledTime += step;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_TimeScale = 1f;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
        }
    }
}
