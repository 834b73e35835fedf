// Stand-in for UnityEngine.Profiling.Recorder: times a named engine sampler. The engine's samplers are not rebuilt, so a
// recorder for one is not valid and records no time.
using System.Collections.Generic;

namespace UnityEngine.Profiling
{
    public sealed class Recorder
    {
        private static readonly Dictionary<string, Recorder> s_Recorders = new Dictionary<string, Recorder>();

        private Recorder() { }

        public static Recorder Get(string samplerName)
        {
            if (!s_Recorders.TryGetValue(samplerName, out var recorder)) s_Recorders[samplerName] = recorder = new Recorder();
            return recorder;
        }

        public bool isValid => false;

        public bool enabled { get; set; }

        public long elapsedNanoseconds => 0;

        public void CollectFromAllThreads() { }
    }
}
