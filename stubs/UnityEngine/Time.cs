// Stand-in for UnityEngine.Time: the simulated clock (frames of 0.02 s) that EngineHost advances.
namespace UnityEngine
{
    public static class Time
    {
        public const double FrameLength = 0.02;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>
        /// Fixed per frame here, unlike Unity, where it measures the time the last frame actually
        /// took.
        /// </summary>
        public static float deltaTime { get { return (float)(FrameLength * timeScale); } }
        public static float time { get { return (float)EngineHost.time; } }
        public static float timeSinceLevelLoad { get { return (float)(EngineHost.time - EngineHost.levelLoadTime); } }
        public static int frameCount { get { return EngineHost.frameCount; } }
    }
}
