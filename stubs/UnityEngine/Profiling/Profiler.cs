// Stand-in for UnityEngine.Profiling.Profiler: memory figures of the running process and named sample markers.
using System;

namespace UnityEngine.Profiling
{
    public sealed class Profiler
    {
        public static bool enabled { get; set; }

        public static long GetMonoUsedSizeLong() => GC.GetTotalMemory(false);

        public static long GetTotalAllocatedMemoryLong() => Environment.WorkingSet;

        public static long GetTotalReservedMemoryLong() => System.Diagnostics.Process.GetCurrentProcess().VirtualMemorySize64;
    }
}
