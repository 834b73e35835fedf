/*
 * On each execute, recomputes health regeneration segments for every entity that has them. Max
 * health is split into equal segments. The current segment count only ever falls, to the segment
 * holding current health, and regeneration capacity is capped at the top of that segment. When the
 * count drops, faction perks fire: a repair perk creates or refreshes a timed boost entity, and
 * the mobility perk is tried.
 */
using System;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.MobilityPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    public class ServerHealthRegenerationUpdateSegmentsSystem : IExecuteSystem
    {
        private static readonly Talvitec.Jas.Shared.Logging.ILog Log = Talvitec.Jas.Shared.Logging.LogManager.CreateLog<ServerHealthRegenerationUpdateSegmentsSystem>();
        
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _segmentedRegenerationEntities;

        public ServerHealthRegenerationUpdateSegmentsSystem(Contexts contexts)
        {
            _contexts = contexts;
            _segmentedRegenerationEntities = contexts.server.GetGroup(ServerMatcher.HealthRegenerationSegments);
        }

        public void Execute()
        {
            if (_segmentedRegenerationEntities.count == 0)
            {
                return;
            }

            foreach (ServerEntity entity in _segmentedRegenerationEntities)
            {
                Update(entity);
            }
        }

        private void Update(ServerEntity entity)
        {
            HealthRegenerationSegmentsComponent segmentsComponent = entity.healthRegenerationSegments;
            uint currentHealth = entity.health.value;
            // Integer division; for example, max health 1000 with 4 segments gives a segment size
            // of 250.
            long segmentSize = entity.maxHealth.value / segmentsComponent.max.value;

            int oldSegmentsCount = segmentsComponent.current.value;
            // Example: health 600 with size 250 gives 600/250+1 = 3, so an old count of 4 becomes
            // 3 and capacity becomes 750. Health of exactly 500 also gives 3, so a boundary counts
            // toward the segment above. Min keeps the count from rising as health regenerates.
            segmentsComponent.current.value = Math.Min(oldSegmentsCount, (int) (currentHealth / segmentSize + 1));
            // Perks fire only on a drop, once per update in which the count decreases, however
            // many segments were lost.
            if (oldSegmentsCount > segmentsComponent.current.value)
            {
                ActivateFactionPerks(entity);
            }

            // The capacity is what limits regeneration to the current segment's top.
            var restrictionComponent = entity.GetOrAdd<HealthRegenerationRestrictionComponent>();
            restrictionComponent.capacity.value = (uint) (segmentsComponent.current.value * segmentSize);
        }

        private void ActivateFactionPerks(ServerEntity entity)
        {
            if (entity.hasRepairPerkDescription)
            {
                ActivateRepairPerk(entity, entity.repairPerkDescription);
            }

            MobilityPerkUtils.TryActivateMobilityPerk(entity, _contexts);
        }
        
        private void ActivateRepairPerk(ServerEntity entity, RepairPerkDescriptionComponent repairPerkDescription)
        {
            // The boost entity is keyed by entity identity, so without one the repair perk is
            // skipped.
            if (!entity.hasEntityIdentity)
            {
                return;
            }

            var entityId = entity.entityIdentity.value;
            var regenerationBoost = repairPerkDescription.regenerationBoost;

            // One boost entity per identity: an existing one has its boost overwritten rather than
            // a second one being created.
            var boostEntity = _contexts.server.GetEntityWithRepairPerkBoost(entityId);
            if (boostEntity == null)
            {
                boostEntity = _contexts.server.CreateEntity();
                boostEntity.AddRepairPerkBoost(entityId, regenerationBoost);
            }
            else
            {
                boostEntity.repairPerkBoost.regenerationBoost = regenerationBoost;
            }
            
            // On every activation the boost entity is scheduled for destruction after the perk's
            // configured duration.
            boostEntity.DestroyAfter(repairPerkDescription.regenerationBoostDuration);

            // The check avoids building the log string when debug logging is off.
            if (Log.IsDebugEnabled())
            {
                Log.Debug($"Repair perk activated ("
                          + $"entity_id={entityId},"
                          + $"regen_boost={regenerationBoost:F2},"
                          + $"regen_duration={repairPerkDescription.regenerationBoostDuration})");
            }
        }
    }
}
