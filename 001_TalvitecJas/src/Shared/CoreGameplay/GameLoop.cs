/*
 * Runs one server simulation tick for each Execute call. It measures the wall time since the
 * previous call, scales it by the global TimeScale, and gives the frame number, the delta and the
 * summed scaled time to the time service before running the system pipeline.
 */
using System.Diagnostics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay
{
    public static class TimeScale
    {
        public static float Value = 1f;
    }

    public class GameLoop
    {
        private readonly ServerExecutionPipeline _systems;
        private uint _frame;
        private float _currentTimeSeconds;
        private readonly Stopwatch _sw = new();
        private readonly ITimeService _time;

        public GameLoop(ServerExecutionPipeline systems, ITimeService time)
        {
            _systems = systems;
            _time = time;
        }

        public void Execute()
        {
            // The stopwatch is not running before the first call, so the first frame gets a delta
            // of zero.
            var deltaTime = (float)_sw.Elapsed.TotalSeconds * TimeScale.Value;
            
            _sw.Restart();
            ++_frame;
            _currentTimeSeconds += deltaTime;
            _time.Update(_frame, deltaTime, _currentTimeSeconds);
            
            _systems.Execute();
        }

        public void TearDown()
        {
            _systems.TearDown();
        }
    }
}
