/*
 * Reacts to DamageDoneEvent entities in the events context. The victim is looked up by identity in
 * the server context. When that victim sits at zero health, is immortal and has an activate-border
 * threshold, the system sets its use-activate-border flag. ServerHealthRegenerationSystem later
 * clears that flag once regenerated health reaches the threshold.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    public class HealthRegenerationActivateBorderSystem : ReactiveSystem<EventsEntity>
    {
        private readonly Contexts _contexts;

        public HealthRegenerationActivateBorderSystem(Contexts contexts) : base(contexts.events)
        {
            _contexts = contexts;
        }

        protected override ICollector<EventsEntity> GetTrigger(IContext<EventsEntity> context)
        {
            return context.CreateCollector(EventsMatcher.DamageDoneEvent.Added());
        }

        protected override bool Filter(EventsEntity entity)
        {
            // Health must be exactly zero, so any hit that leaves the victim with health does not
            // set the flag. A victim missing from the server context is filtered out here.
            var victimEntity = _contexts.server.GetEntityWithEntityIdentity(entity.damageDoneEvent.victimId);
            return victimEntity != null
                   && victimEntity.hasHealth
                   && victimEntity.health.value == 0
                   && victimEntity.isImmortal
                   && victimEntity.hasHealthRegenerationActivateBorder;
        }

        protected override void Execute(List<EventsEntity> entities)
        {
            foreach (var entity in entities)
            {
                // The victim is looked up again rather than reused from Filter, because Filter
                // only returns a bool.
                _contexts.server.GetEntityWithEntityIdentity(entity.damageDoneEvent.victimId)
                    .isUseHealthRegenerationActivateBorder = true;
            }
        }
    }
}
