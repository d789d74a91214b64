// Stand-in for UnityEngine.Time: the clock steps by PlayerLoop.frameDeltaTime each frame (scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }

        /// <summary>
        /// realtimeSinceStartup follows the simulated step rather than the wall clock, and
        /// deltaTime is not capped by a maximum as it is in Unity.
        /// </summary>
        internal static void Step(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
