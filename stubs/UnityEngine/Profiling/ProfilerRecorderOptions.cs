// Stand-in for Unity.Profiling.ProfilerRecorderOptions: how a profiler recorder starts and collects.
using System;

namespace Unity.Profiling
{
    [Flags]
    public enum ProfilerRecorderOptions
    {
        None = 0,
        StartImmediately = 1,
        SumAllSamplesInFrame = 16,
        Default = StartImmediately | SumAllSamplesInFrame,
    }
}
