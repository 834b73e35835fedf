/*
 * Adds the frame's elapsed seconds to dead.time on every server entity that has Dead, so that
 * field keeps growing from the value it was added with.
 */
using Entitas;
using JetBrains.Annotations;

using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    public class ServerTrackTimeInDeadStateSystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _deadEntities;

        public ServerTrackTimeInDeadStateSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _deadEntities = contexts.server.GetGroup
                (ServerMatcher.Dead);
        }
        
        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            foreach (var entity in _deadEntities)
            {
                // The field is mutated in place instead of being replaced, so no
                // component-replaced event is raised for this change.
                entity.dead.time += dt;
            }
        }
    }
}
