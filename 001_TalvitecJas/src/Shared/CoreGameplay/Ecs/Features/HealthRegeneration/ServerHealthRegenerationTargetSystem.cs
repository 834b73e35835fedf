/*
 * Lets one server entity regenerate another. Entities with regeneration settings, a target id and
 * an active component heal the entity named by the target, using the source's tick period and
 * per-tick amount. The cap comes from the target's restriction capacity or max health, and the
 * boost comes from the target's repair perk. Unlike ServerHealthRegenerationSystem, this system
 * never adds or removes the active component. A full target only skips the frame, so the source
 * stays active and resumes once the target loses health.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    public class ServerHealthRegenerationTargetSystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _regenerationEntities;
        private readonly Contexts _contexts;

        public ServerHealthRegenerationTargetSystem(
            Contexts contexts,
            ITimeService timeService
        )
        {
            _contexts = contexts;
            _timeService = timeService;
            _regenerationEntities = contexts.server.GetGroup(ServerMatcher.AllOf(
                    ServerMatcher.HealthRegeneration,
                    ServerMatcher.HealthRegenerationTarget,
                    ServerMatcher.HealthRegenerationActive
                )
            );
        }

        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            foreach (var entity in _regenerationEntities)
            {
                if (entity.hasHealthRegenerationActive)
                {
                    RegenerateHealth(entity, dt);
                }
            }
        }

        private void RegenerateHealth(ServerEntity entity, float dt)
        {
            // A missing target, or one without health or max health, skips the frame without
            // advancing the source's timer.
            var target = _contexts.server.GetEntityWithEntityIdentity(entity.healthRegenerationTarget.targetId);
            if (target == null || !target.hasHealth || !target.hasMaxHealth)
            {
                return;
            }
            var activeComponent = entity.healthRegenerationActive;
            var healthRegenComponent = entity.healthRegeneration;
            var healthComponent = target.health;
            var healthRestriction = GetHealthRestriction(target);

            // While the target is full, the timer is not advanced either. Ticks then resume from
            // the stored value once the target's health drops.
            if (healthComponent.value >= healthRestriction)
            {
                return;
            }

            var ticks = TimeUtils.CalcTicks(
                activeComponent.value,
                healthRegenComponent.tickTime.value,
                dt,
                out var newTickTimeValue
            );

            activeComponent.value = newTickTimeValue;

            if (ticks == 0)
            {
                return;
            }

            // The boost is looked up for the target, not for the source doing the healing.
            var boost = GetRegenerationBoost(target);

            var healthToAdd = ticks * healthRegenComponent.health.value * boost;
            var oldHealthValue = healthComponent.value;
            // Same arithmetic as ServerHealthRegenerationSystem. Example: 3 ticks × 4 × 1.0 on
            // target health 50 with cap 60 stores 60.
            healthComponent.value = (uint) Math.Min(healthComponent.value + healthToAdd, healthRestriction);
            // The event is credited to the target. The target was found through its identity, so
            // the identity read in ReportEvent is present.
            ReportEvent(target, healthComponent, oldHealthValue);
        }

        private float GetRegenerationBoost(ServerEntity entity)
        {
            if (!entity.hasEntityIdentity)
            {
                return 1.0f;
            }

            var boosterEntity = _contexts.server.GetEntityWithRepairPerkBoost(entity.entityIdentity.value);
            return boosterEntity != null 
                ? boosterEntity.repairPerkBoost.regenerationBoost
                : 1.0f;
        }

        private void ReportEvent(ServerEntity entity, HealthComponent health, uint healthBefore)
        {
            var newHealth = health.value;
            if (newHealth <= healthBefore)
            {
                return;
            }

            _contexts.events.CreateEntity().AddHealthRegenEvent(
                newHealth - healthBefore,
                entity.entityIdentity.value
            );
        }

        /// <summary>
        /// Same rule as in ServerHealthRegenerationSystem, written with the condition inverted.
        /// Capacity wins whenever the restriction component exists.
        /// </summary>
        private static uint GetHealthRestriction(ServerEntity entity)
        {
            return !entity.hasHealthRegenerationRestriction
                ? entity.maxHealth.value
                : entity.healthRegenerationRestriction.capacity.value;
        }
    }
}
