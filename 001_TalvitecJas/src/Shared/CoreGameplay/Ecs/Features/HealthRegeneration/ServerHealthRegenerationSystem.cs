/*
 * Drives self-regeneration each frame for server entities that have regeneration settings, health
 * and max health. An idle entity starts once IsCanStartHealthRegeneration passes, which adds the
 * active component seeded with the tick period. A running entity turns elapsed time into whole
 * ticks through TimeUtils.CalcTicks and adds health scaled by any repair perk boost. Health is
 * capped at the restriction capacity or max health, and a HealthRegenEvent is raised for each
 * gain. Regeneration stops at the cap, and the activate-border flag set by
 * HealthRegenerationActivateBorderSystem is cleared once health reaches that border.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    public class ServerHealthRegenerationSystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _regenerationEntities;
        private readonly Contexts _contexts;

        public ServerHealthRegenerationSystem(
            Contexts contexts,
            ITimeService timeService
        ) {
            _contexts = contexts;
            _timeService = timeService;
            _regenerationEntities = contexts.server.GetGroup(ServerMatcher.AllOf(
                    ServerMatcher.HealthRegeneration,
                    ServerMatcher.Health,
                    ServerMatcher.MaxHealth
                )
            );
        }

        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            foreach (var entity in _regenerationEntities)
            {
                // Starting and healing are exclusive within one pass. The frame that adds the
                // active component adds no health, and healing begins on the next frame.
                if (entity.hasHealthRegenerationActive)
                {
                    RegenerateHealth(entity, dt);
                }
                else if (IsCanStartHealthRegeneration(entity))
                {
                    StartRegeneration(entity);
                }
            }
        }

        private void RegenerateHealth(ServerEntity entity, float dt)
        {
            var activeComponent = entity.healthRegenerationActive;
            var healthRegenComponent = entity.healthRegeneration;
            var healthComponent = entity.health;
            var healthRestriction = GetHealthRestriction(entity);

            // This check runs before ticking, so an entity already at or above the cap stops
            // without consuming time. For example, health 120 with capacity 100 stops here.
            if (healthComponent.value >= healthRestriction)
            {
                StopRegeneration(entity);
                return;
            }

            // CalcTicks returns the number of whole ticks passed and outputs a new timer value.
            // That value is stored back on every frame, including frames with zero ticks.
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

            var boost = GetRegenerationBoost(entity);

            // Example: 2 ticks, 5 per tick and boost 1.5 give 15 as a float. With health 90 and
            // cap 100, Min(105, 100) stores 100. Fractional gains are cut by the uint cast, so 90
            // + 7.5 stores 97.
            var healthToAdd = ticks * healthRegenComponent.health.value * boost;
            var oldHealthValue = healthComponent.value;
            healthComponent.value = (uint) Math.Min(healthComponent.value + healthToAdd, healthRestriction);
            
            if (entity.hasHealthRegenerationReachedLevel)
            {
                var reachedLevelComponent = entity.healthRegenerationReachedLevel;
                // The level is raised to the new health and never lowered, so it records the peak
                // reached while regenerating.
                reachedLevelComponent.value = Math.Max(reachedLevelComponent.value, (int)healthComponent.value);
            }

            // The event is reported before the stop check, so the final tick that hits the cap is
            // still reported.
            ReportEvent(entity, healthComponent, oldHealthValue);

            // Equality suffices here because Min above never lets health pass the cap.
            if (healthComponent.value == healthRestriction)
            {
                StopRegeneration(entity);
            }

            // The flag is set only for entities that have an activate border (see
            // HealthRegenerationActivateBorderSystem), so reading the border below relies on that.
            // Example: border 40, health rising from 35 to 45 clears the flag.
            if (!entity.isUseHealthRegenerationActivateBorder)
            {
                return;
            }

            if (healthComponent.value >= entity.healthRegenerationActivateBorder.value)
            {
                entity.isUseHealthRegenerationActivateBorder = false;
            }
        }

        /// <summary>
        /// Looks up a repair perk boost entity keyed by this entity's identity. An entity with no
        /// identity, or with no booster, gets a factor of 1.
        /// </summary>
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

        /// <summary>
        /// Only a positive gain produces an event, and the gain is reported as a uint difference.
        /// The entity must carry an EntityIdentity whenever health actually rises.
        /// </summary>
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
        /// Capacity, when present, wins over max health even if it is larger.
        /// </summary>
        private static uint GetHealthRestriction(ServerEntity entity)
        {
            return entity.hasHealthRegenerationRestriction
                ? entity.healthRegenerationRestriction.capacity.value
                : entity.maxHealth.value;
        }

        /// <summary>
        /// With a start border, regeneration starts at or below it, so health 30 with border 30
        /// starts. Without one, it starts whenever health is below max.
        /// </summary>
        private static bool IsCanStartHealthRegeneration(ServerEntity entity)
        {
            return entity.hasHealthRegenerationStartBorder
                ? entity.health.value <= entity.healthRegenerationStartBorder.value
                : entity.health.value < entity.maxHealth.value;
        }

        private static void StartRegeneration(ServerEntity entity)
        {
            // The timer is seeded with the full tick period, so CalcTicks decides from that value
            // when the first tick falls.
            entity.AddHealthRegenerationActive(entity.healthRegeneration.tickTime.value);
        }

        private static void StopRegeneration(ServerEntity entity)
        {
            entity.RemoveHealthRegenerationActive();
        }
    }
}
