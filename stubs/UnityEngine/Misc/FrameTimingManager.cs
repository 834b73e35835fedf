// Stand-in for UnityEngine.FrameTimingManager: captured frame timings. The frame's CPU time is the frame loop's unscaled
// frame time; there is no GPU, so its time is zero.
using System;

namespace UnityEngine
{
    public static class FrameTimingManager
    {
        private static FrameTiming s_Latest;

        public static void CaptureFrameTimings() => s_Latest = new FrameTiming { cpuFrameTime = Time.unscaledDeltaTime * 1000.0, gpuFrameTime = 0.0 };

        public static uint GetLatestTimings(uint numFrames, FrameTiming[] timings)
        {
            if (numFrames == 0 || timings.Length == 0 || Time.frameCount == 0) return 0;
            timings[0] = s_Latest;
            return 1;
        }
    }
}
