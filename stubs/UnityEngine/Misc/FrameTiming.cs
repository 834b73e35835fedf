// Stand-in for UnityEngine.FrameTiming: how long a frame took on the CPU and GPU (milliseconds).
namespace UnityEngine
{
    public struct FrameTiming
    {
        public double cpuFrameTime;
        public double gpuFrameTime;
    }
}
