/*
 * Measures frame timings, and optionally per-system timings, inside the execution pipeline and
 * forwards them to an IPerformanceService. One Stopwatch is restarted at StartFrame and at
 * FinishFrame, so the gap before StartFrame counts as Idle and the span up to FinishFrame counts
 * as Total. FinishFrame also samples Unity's CPU and GPU frame timings, averages FPS over
 * one-second windows and, every reportPeriod seconds, asks the service to close its interval. With
 * deepProfile on, Start and Finish time each system step against the same stopwatch.
 */
using System.Diagnostics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Time = UnityEngine.Time;

namespace Talvitec.Jas.Shared.Performance
{
    public class PerformanceModule : IExecutionPipelineModule, IExecutionPipelineModuleStep
    {
        private const uint TimingLimit = 1;
        private const float FPSInterval = 1.0f;

        private static readonly Symbol CpuTime = Symbol.ValueOf("cpu_time");
        private static readonly Symbol GpuTime = Symbol.ValueOf("gpu_time");
        private static readonly Symbol Total = Symbol.ValueOf("Total");
        private static readonly Symbol Idle = Symbol.ValueOf("Idle");

        private readonly IPerformanceService _performanceService;
        private readonly bool _deepProfile;
        private readonly float _reportPeriod;
        /// <summary>
        /// Room for one FrameTiming, matching the count of 1 passed to GetLatestTimings.
        /// </summary>
        private readonly FrameTiming[] _timingItems = new FrameTiming[TimingLimit];
        private readonly Stopwatch _stopwatch = new Stopwatch();

        private Symbol _system;
        private double _startTime;
        private float _timeToReport;
        private float _fpsTime;
        private int _fpsCount;

        public PerformanceModule(IPerformanceService performanceService, bool deepProfile, float reportPeriod)
        {
            _performanceService = performanceService;
            _reportPeriod = reportPeriod;
            _timeToReport = reportPeriod;
            _deepProfile = deepProfile;
        }

        public void StartFrame()
        {
            // This is the time since the last FinishFrame restart; on the first frame the
            // stopwatch has never run, so Idle records 0.
            var time = _stopwatch.Elapsed.TotalMilliseconds;
            _performanceService.TrackPerformance(Idle, (float) time);
            _stopwatch.Restart();
        }

        public void FinishFrame()
        {
            var time = _stopwatch.Elapsed.TotalMilliseconds;
            _performanceService.TrackPerformance(Total, (float) time);
            _stopwatch.Restart();
            TrackGpuPerformance();
            TrackFps();
            CloseInterval();
        }

        private void CloseInterval()
        {
            // Counts down by frame time and resets to the full period without carrying the
            // overshoot, e.g. a period of 30 at 60 fps closes roughly every 1800 frames.
            _timeToReport -= Time.deltaTime;
            if (_timeToReport > 0)
            {
                return;
            }

            _performanceService.CloseInterval();
            _timeToReport = _reportPeriod;
        }

        private void TrackFps()
        {
            _fpsTime += Time.deltaTime;
            ++_fpsCount;
            if (_fpsTime < FPSInterval)
            {
                return;
            }

            // Frames divided by elapsed seconds, e.g. 61 frames in 1.01 s gives about 60.4.
            var fps = _fpsCount / _fpsTime;
            _performanceService.TrackFps(fps);
            _fpsTime = 0.0f;
            _fpsCount = 0;
        }

        private void TrackGpuPerformance()
        {
            FrameTimingManager.CaptureFrameTimings();
            // Zero means no timing is available yet, so nothing is tracked this frame.
            if (FrameTimingManager.GetLatestTimings(TimingLimit, _timingItems) == 0)
            {
                return;
            }

            var cpuTime = (float) _timingItems[0].cpuFrameTime;
            if (!FloatUtils.AlmostZero(cpuTime))
            {
                _performanceService.TrackPerformance(CpuTime, cpuTime);
            }
            
            var gpuTime = (float) _timingItems[0].gpuFrameTime;
            if (!FloatUtils.AlmostZero(gpuTime))
            {
                _performanceService.TrackPerformance(GpuTime, gpuTime);
            }
        }

        public IExecutionPipelineModuleStep Start<T>(Symbol name, T system)
        {
            if (!_deepProfile)
            {
                return this;
            }

            // Only one step is tracked at a time, so a nested Start overwrites the name and start
            // time of the outer one.
            _system = name;
            _startTime = _stopwatch.Elapsed.TotalMilliseconds;
            return this;
        }

        public void Finish(bool success)
        {
            if (!_deepProfile)
            {
                return;
            }

            var time = _stopwatch.Elapsed.TotalMilliseconds - _startTime;
            _performanceService.TrackPerformance(_system, (float) time);
        }
    }
}
