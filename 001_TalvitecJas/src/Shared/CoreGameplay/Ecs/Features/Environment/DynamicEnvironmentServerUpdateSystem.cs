/*
 * Each frame, advances the object time of every active dynamic environment object by the frame
 * delta times that object's own time scale. Example: a time scale of 0.5 and a 0.02 s frame add
 * 0.01 s.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public class DynamicEnvironmentServerUpdateSystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _dynamicObjects;

        public DynamicEnvironmentServerUpdateSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _dynamicObjects = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.DynamicEnvironment, ServerMatcher.Active));
        }

        public void Execute()
        {
            float delta = _timeService.TimeSinceLastFrameSeconds;
            foreach (ServerEntity entity in _dynamicObjects)
            {
                // Objects without Active are not in the group, so their time does not change.
                entity.dynamicEnvironmentObjectTime.time += delta * entity.dynamicEnvironment.timeScale;
            }
        }
    }
}
