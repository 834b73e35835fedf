// Stand-in for Unity.Profiling.ProfilerRecorderSample: one recorded value of a profiler counter.
namespace Unity.Profiling
{
    public struct ProfilerRecorderSample
    {
        public long Value { get; internal set; }

        public long Count { get; internal set; }
    }
}
