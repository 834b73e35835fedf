/*
 * Turns elapsed time into whole ticks for server entities with a tick timer: each frame it adds
 * the delta, subtracts one duration per tick that fits, and records the count as a ticks
 * component.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    public class ServerTickTimeSystem : IExecuteSystem
    {
        /// <summary>
        /// Cap on ticks per entity per frame. When it is hit, the count drops to 1 and the leftover
        /// time is kept for later frames.
        /// </summary>
        private const int TicksCountGuard = 10;
        
        private static readonly ILog Log = LogManager.CreateLog<ServerTickTimeSystem>();

        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _tickTimeEntities;

        public ServerTickTimeSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _tickTimeEntities = contexts.server.GetGroup(ServerMatcher.TickTime);
        }

        public void Execute()
        {
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            
            foreach (var entity in _tickTimeEntities)
            {
                var tickTimeComponent = entity.tickTime;
                tickTimeComponent.time += deltaTime;

                var ticksCount = 0;

                // Example: with duration 0.5 and accumulated time 1.2, two ticks are counted and
                // 0.2 carries over. With a zero or negative duration, only the guard ends this
                // loop.
                while (tickTimeComponent.time >= tickTimeComponent.duration)
                {
                    // Example: with duration 0.1 and time 1.25, ten passes leave 0.25 and the
                    // eleventh pass hits this branch, so one tick is reported.
                    if (ticksCount >= TicksCountGuard)
                    {
                        Log.Error($"Entity produces to many ticks per iteration an will be dropped to 1: {entity}");
                        ticksCount = 1;
                        break;
                    }

                    ticksCount++;
                    tickTimeComponent.time -= tickTimeComponent.duration;
                }

                if (ticksCount > 0)
                {
                    // Entitas Add throws if the entity already has Ticks, so the previous count
                    // must be removed before this runs for the entity again.
                    entity.AddTicks(ticksCount);
                }
            }
        }
    }
}
