// Stand-in for UnityEngine.Time: game time as the frame loop (LowLevel.EngineLoop) advances it.
using System.Diagnostics;

namespace UnityEngine
{
    public class Time
    {
        /// <summary>
        /// The clock starts when the Time class is first initialized, not at player start as in
        /// Unity.
        /// </summary>
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        private static float s_DeltaTime;
        internal static bool s_InFixedStep;

        public static float deltaTime
        {
            get => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;
            internal set => s_DeltaTime = value;
        }

        public static float unscaledDeltaTime { get; internal set; }

        public static float smoothDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float fixedTime { get; internal set; }

        public static float fixedUnscaledTime { get; internal set; }

        public static float timeSinceLevelLoad { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
    }
}
