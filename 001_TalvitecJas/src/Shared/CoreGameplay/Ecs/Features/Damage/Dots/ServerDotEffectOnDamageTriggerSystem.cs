/*
 * Starts damage-over-time effects in response to damage dealt this frame. When damage-done events
 * exist, every on-damage trigger is checked against each event. A match needs three things: the
 * event's kind is in the trigger's mask, the source is not the victim, and the source is the
 * trigger's parent or descends from it through parent links. Each match calls the trigger's
 * activator with the parent id, the victim and the trigger's settings.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    public class ServerDotEffectOnDamageTriggerSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<EventsEntity> _damageEvents;
        private readonly IGroup<ServerEntity> _dotTriggers;

        public ServerDotEffectOnDamageTriggerSystem(Contexts contexts)
        {
            _contexts = contexts;
            _damageEvents = _contexts.events.GetGroup(EventsMatcher.DamageDoneEvent);
            _dotTriggers = _contexts.server.GetGroup(ServerMatcher.DotEffectOnDamageTrigger);
        }

        public void Execute()
        {
            // Frames with no damage events skip walking the triggers.
            if (_damageEvents.count == 0)
            {
                return;
            }

            foreach (var dotTriggerEntity in _dotTriggers)
            {
                var dotEffectActivator = dotTriggerEntity.dotEffectActivator.activator;
                var dotTriggerEntityId = dotTriggerEntity.parent.Value;
                var damageMask = dotTriggerEntity.dotEffectOnDamageTrigger.damageMask;
                var dotEffectSettings = dotTriggerEntity.dotEffectSettings.settings;

                foreach (var damageEventEntity in _damageEvents)
                {
                    var damageDoneEvent = damageEventEntity.damageDoneEvent;

                    // HasFlag is true when every bit of the event kind is in the mask; an event
                    // kind of zero passes any mask.
                    if (!damageMask.HasFlag(damageDoneEvent.damageKind))
                    {
                        continue;
                    }
                
                    // Self-damage never starts an effect.
                    if (damageDoneEvent.sourceId == damageDoneEvent.victimId)
                    {
                        continue;
                    }

                    if (!IsDamageSourceTriggersEffect(damageDoneEvent.sourceId, dotTriggerEntityId))
                    {
                        continue;
                    }
                
                    // Called once per matching event, so several hits in one frame reach the
                    // activator several times; the unique-source activator turns the repeats into
                    // lifetime refreshes.
                    dotEffectActivator.ActivateDotEffect(_contexts, dotTriggerEntityId, damageDoneEvent.victimId, dotEffectSettings);
                }
            }
        }

        private bool IsDamageSourceTriggersEffect(CcgEntityId damageSourceId, CcgEntityId dotTriggerEntityId)
        {
            // Climbs parent links from the damage source. Example: an entity whose parent's parent
            // is the trigger's parent matches after two hops. A missing entity or a missing parent
            // ends the climb as no match.
            while (true)
            {
                if (damageSourceId == dotTriggerEntityId)
                {
                    return true;
                }
            
                var entityWithEntityIdentity = _contexts.server.GetEntityWithEntityIdentity(damageSourceId);
                if (entityWithEntityIdentity == null)
                {
                    return false;
                }

                if (!entityWithEntityIdentity.hasParent)
                {
                    return false;
                }

                damageSourceId = entityWithEntityIdentity.parent.Value;
            }
        }
    }
}
