// Stand-in for UnityEngine.Time: a fixed step each frame (1/30 s), so runs and tests repeat exactly; no wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal const double Step = 1.0 / 30.0;
        internal static double sTime;

        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float time => (float)sTime;
        public static float deltaTime => (float)(Step * timeScale);
        public static float smoothDeltaTime => deltaTime;

        internal static void Advance()
        {
            frameCount++;
            sTime += Step * timeScale;
        }

        internal static void ResetClock()
        {
            frameCount = 0;
            sTime = 0;
            timeScale = 1f;
        }
    }
}
