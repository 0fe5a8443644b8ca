// Stand-in for the Unity engine (Time): a simulated clock. Each Engine.Step advances it by Engine.FrameStep (scaled by
// timeScale for game time), so a run is repeatable.
namespace UnityEngine
{
    public static class Time
    {
        // Kept as decimals so that a sum of steps is exact (50 steps of 0.02 are 1 second).
        static decimal t, unscaled;
        public static float time => (float)t;
        public static float unscaledTime => (float)unscaled;
        public static float realtimeSinceStartup => (float)unscaled;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameStep;
            deltaTime = Engine.FrameStep * timeScale;
            t += (decimal)deltaTime;
            unscaled += (decimal)Engine.FrameStep;
        }

        internal static void Reset()
        {
            t = unscaled = 0;
            frameCount = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
        }
    }
}
