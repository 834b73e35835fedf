/*
 * Adds health regeneration amounts to the statistics of the regenerating character's owner actor.
 * For each regen event it finds the character by identity and then the actor by owner id. It adds
 * the amount to the actor's HealthRegenStatistic, creating that component if it is missing. Events
 * are skipped when the character is gone, has no owner, or its actor is missing. Unlike the damage
 * and kill statistics, this runs in any game state.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GameStatistics
{
    public class HpRegenStatisticsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<EventsEntity> _events;

        public HpRegenStatisticsSystem(Contexts contexts)
        {
            _contexts = contexts;
            _events = _contexts.events.GetGroup(EventsMatcher.HealthRegenEvent);
        }

        public void Execute()
        {
            foreach (var regenEvent in _events)
            {
                var regenEventComponent = regenEvent.healthRegenEvent;
                var character = _contexts.server.GetEntityWithEntityIdentity(regenEventComponent.character);
                if (character == null || !character.hasOwnerId)
                {
                    continue;
                }

                var actor = _contexts.server.GetEntityWithActor(character.ownerId.Value);
                if (actor == null)
                {
                    continue;
                }

                var stat = actor.GetOrAdd<HealthRegenStatisticComponent>();
                // The field is changed directly, without Replace, so Entitas raises no replaced
                // event for this change.
                stat.value += regenEventComponent.amount;
            }
        }
    }
}
