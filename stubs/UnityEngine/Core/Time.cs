// Stand-in for the Unity engine: Time, advanced by the Host in fixed frame steps.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledD;
        internal static float frameDelta;
        internal static bool inFixedStep;

        public static float time
        {
            // Unlike Unity, whose Time.time gives the fixed-step time while inside FixedUpdate,
            // this stub always gives the accumulated frame time, even while inFixedStep is set.
            get { return (float)timeD; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return Host.FrameTime; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static float unscaledTime
        {
            get { return (float)unscaledD; }
        }

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = 0;
            unscaledD = 0;
            frameDelta = 0f;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            frameDelta = Host.FrameTime * timeScale;
            timeD += frameDelta;
            unscaledD += Host.FrameTime;
        }
    }
}
