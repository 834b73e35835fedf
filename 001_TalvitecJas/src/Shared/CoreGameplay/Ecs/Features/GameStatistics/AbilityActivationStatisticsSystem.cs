/*
 * Counts ability activations per owning actor. On each execute it visits every ability entity
 * activated this frame, looks up the owner's actor entity, and adds one to that actor's activation
 * statistic, creating the component on first use.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GameStatistics
{
    public class AbilityActivationStatisticsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _abilityEntities;

        public AbilityActivationStatisticsSystem(Contexts contexts)
        {
            _contexts = contexts;
            _abilityEntities = _contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.Activation,
                ServerMatcher.ActivatedInThisFrame,
                ServerMatcher.OwnerId));
        }

        public void Execute()
        {
            foreach (var abilityEntity in _abilityEntities)
            {
                ServerEntity ownerEntity = _contexts.server.GetEntityWithActor(abilityEntity.ownerId.Value);
                // The owner actor may no longer exist; such activations are simply not counted.
                if (ownerEntity == null)
                {
                    continue;
                }

                var statisticComponent = ownerEntity.GetOrAdd<AbilityActivationStatisticComponent>();
                statisticComponent.Increment(ownerEntity, 1);
            }
        }
    }
}
