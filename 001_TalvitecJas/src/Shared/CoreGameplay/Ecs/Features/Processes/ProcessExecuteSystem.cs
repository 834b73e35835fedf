/*
 * Runs every process entity of one kind each frame and destroys those whose handler reports
 * Terminate. The constructor initialises the executor it is given, which supplies both the group
 * to iterate and the delay component index. For each entity, Execute counts down any delay by the
 * frame time and skips the entity while time remains. Otherwise it calls the handler, optionally
 * timing it for the performance service. TearDown closes the group wrapper built in the
 * constructor.
 */
using System.Diagnostics;
using Entitas;
using Talvitec.Jas.Shared.Performance;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    public class ProcessExecuteSystem<TEntity> : IExecuteSystem, ITearDownSystem
        where TEntity : Entity, IProcessEntity, IProcessDelayEntity, IDestroyEntity
    {
        private readonly IPerformanceService _performanceService;
        private readonly ITimeService _timeService;
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private readonly IProcessExecutor<TEntity> _processExecutor;
        private readonly Contexts _contexts;
        private readonly bool _deepProfile;
        private readonly int _delayComponentIndex;
        private readonly SparseGroup<TEntity> _processes;

        public ProcessExecuteSystem(
            Contexts contexts,
            ITimeService timeService,
            IPerformanceService performanceService,
            IProcessExecutor<TEntity> processExecutor,
            bool deepProfile
        )
        {
            _timeService = timeService;
            _performanceService = performanceService;
            _processExecutor = processExecutor;
            _contexts = contexts;
            _deepProfile = deepProfile;

            // Init must run before DelayComponentIndex is read on the next line, because Init is
            // what sets it.
            _processes = new SparseGroup<TEntity>(_processExecutor.Init(contexts));
            _delayComponentIndex = _processExecutor.DelayComponentIndex;
        }

        public void Execute()
        {
            var delta = _timeService.TimeSinceLastFrameSeconds;
            var componentIndex = _delayComponentIndex;
            var deepProfile = _deepProfile;
            foreach (var processEntity in _processes)
            {
                if (HasProcessDelay(processEntity, componentIndex, delta))
                {
                    continue;
                }

                if (deepProfile)
                {
                    RunHandleWithDeepProfile(processEntity, delta);
                }
                else
                {
                    Handle(processEntity, delta);
                }
            }
        }

        public void TearDown()
        {
            _processes.Close();
        }

        private void RunHandleWithDeepProfile(TEntity processEntity, float delta)
        {
            _stopwatch.Restart();
            try
            {
                Handle(processEntity, delta);
            }
            finally
            {
                // This sits in finally, so the timing is recorded under the process name even when
                // the handler throws.
                _performanceService.TrackPerformance(_processExecutor.GetProcessName(processEntity),
                    (float)_stopwatch.Elapsed.TotalMilliseconds);
            }
        }

        private void Handle(TEntity processEntity, float delta)
        {
            if (_processExecutor.RunHandle(_contexts, processEntity, delta) == ProcessState.Terminate)
            {
                // Any other returned state keeps the entity for the next frame.
                DestroyCompanion.DestroyImmediately(processEntity);
            }
        }

        private static bool HasProcessDelay(Entity processEntity, int componentIndex, float delta)
        {
            // The cast works for any of the three delay components because each derives from
            // ProcessDelayComponentBase.
            var processDelayComponent = (ProcessDelayComponentBase)processEntity.GetComponentOrNull(componentIndex);
            if (processDelayComponent == null)
            {
                return false;
            }

            // Decremented in place. For example, 0.5 s with 0.2 s frames gives 0.3 and then 0.1,
            // and both frames are skipped. On the third frame it reaches -0.1, so the component is
            // removed and the handler runs in that same frame.
            processDelayComponent.seconds -= delta;
            if (processDelayComponent.seconds > 0f)
            {
                return true;
            }

            processEntity.RemoveComponent(componentIndex);
            return false;
        }
    }
}
