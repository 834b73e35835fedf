/*
 * Adds up how long abilities stay active, per owning actor. On each execute it visits ability
 * entities deactivated this frame and finds the owner's actor entity. It then adds the time
 * elapsed since the recorded activation time to the owner's time statistic, which is created on
 * first use.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GameStatistics
{
    public class AbilityTimeStatisticsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _abilityEntities;
        private readonly ITimeService _timeService;

        public AbilityTimeStatisticsSystem(Contexts contexts, ITimeService timeService)
        {
            _contexts = contexts;
            _timeService = timeService;
            _abilityEntities = _contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.Activation,
                ServerMatcher.DeactivatedInThisFrame,
                ServerMatcher.OwnerId
            ));
        }

        public void Execute()
        {
            foreach (var abilityEntity in _abilityEntities)
            {
                ServerEntity ownerEntity = _contexts.server.GetEntityWithActor(abilityEntity.ownerId.Value);
                // Skipped when the owner actor entity is gone, so that usage time is lost.
                if (ownerEntity == null)
                {
                    continue;
                }

                var activation = abilityEntity.activation;
                // Usage equals current time since start minus activation time. For example,
                // activated at 12.0 and deactivated at 15.5 gives 3.5.
                var usageTime = _timeService.TimeSinceStart - activation.activationTime.value;
                
                var statisticComponent = ownerEntity.GetOrAdd<AbilityTimeStatisticsComponent>();
                statisticComponent.Increment(ownerEntity, usageTime);
            }
        }
    }
}
