// Stand-in for Unity.Profiling.ProfilerRecorder: records an engine counter (draw calls, triangles, ...). The renderer is
// not rebuilt, so the engine's render counters are not available: a recorder for one is not Valid and holds no samples.
using System;

namespace Unity.Profiling
{
    public struct ProfilerRecorder : IDisposable
    {
        private bool m_Running;

        public static ProfilerRecorder StartNew(ProfilerCategory category, string statName, int capacity = 1, ProfilerRecorderOptions options = ProfilerRecorderOptions.Default)
        {
            var recorder = new ProfilerRecorder { Category = category, StatName = statName };
            recorder.Start();
            return recorder;
        }

        public ProfilerCategory Category { get; private set; }

        public string StatName { get; private set; }

        public bool Valid => false;

        public bool IsRunning => m_Running;

        public int Count => 0;

        public long CurrentValue => 0;

        public void Start() => m_Running = true;

        public void Stop() => m_Running = false;

        public void Reset() { }

        public ProfilerRecorderSample GetSample(int index) => throw new ArgumentOutOfRangeException(nameof(index), "The recorder holds no samples");

        public void Dispose() => m_Running = false;
    }
}
