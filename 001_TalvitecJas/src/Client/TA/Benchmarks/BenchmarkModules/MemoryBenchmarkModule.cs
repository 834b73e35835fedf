/*
 * Reads the profiler's memory totals once in Init and then every period seconds, and caches them
 * as whole megabytes. Both the display block and the semicolon row use these cached values.
 * Between readings, the outputs repeat the last values.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Profiling;

namespace Talvitec.Jas.Client.TA.Benchmarks.BenchmarkModules
{
    public class MemoryBenchmarkModule : BaseBenchmarkModule
    {
        [SerializeField]
        private float period = 1f;
        
        private const float ScaleMb = 1024f * 1024f;

        private float _allocatedRam;
        private float _reservedRam;
        private float _monoRam;
        
        private float _timer;

        protected override void OnInit()
        {
            UpdateInfo();
        }

        protected override void OnExecute(float deltaTime)
        {
            _timer += deltaTime;
            
            if (_timer < period)
            {
                return;
            }
            
            UpdateInfo();

            // Reset zeroes this module's own _timer through OnReset, and it also zeroes the base
            // class work-period timer.
            Reset();
        }
        
        protected override void OnReset()
        {
            _timer = 0f;
        }

        private void UpdateInfo()
        {
            // Example: 268,435,456 allocated bytes / 1,048,576 = 256 MB. The values are rounded to
            // whole megabytes but stored in float fields.
            _allocatedRam = Mathf.RoundToInt(Profiler.GetTotalAllocatedMemoryLong() / ScaleMb);
            _reservedRam = Mathf.RoundToInt(Profiler.GetTotalReservedMemoryLong() / ScaleMb);
            _monoRam = Mathf.RoundToInt(Profiler.GetMonoUsedSizeLong() / ScaleMb);
        }

        public override void GetInfoTo(StringBuilder output)
        {
            output.Append("Reserved RAM: ").Append(_reservedRam).AppendLine(" MB")
                .Append("Mono RAM: ").Append(_monoRam).AppendLine(" MB")
                .Append("Allocated RAM: ").Append(_allocatedRam).AppendLine(" MB");
        }

        public override string GetTitle()
        {
            return "Reserved RAM (MB);Mono RAM (MB);Allocated RAM (MB);";
        }
        
        public override string GetPureInfo()
        {
            return $"{_reservedRam};{_monoRam};{_allocatedRam};";
        }
    }
}
