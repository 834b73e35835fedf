/*
 * Extension that applies the mobility perk to an entity as a timed speed factor. A speed-factor
 * entity that the entity parents on itself is reused; otherwise a new one is created. Either way,
 * that factor entity is scheduled for destruction after the perk duration. Entities without an
 * identity or a perk description are left unchanged.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Logging;
using System.Linq;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.MobilityPerk
{
    public static class MobilityPerkUtils
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(MobilityPerkUtils));

        public static void TryActivateMobilityPerk(this ServerEntity entity, Contexts contexts)
        {
            if (!entity.hasEntityIdentity)
            {
                return;
            }

            if (!entity.hasMobilityPerkDescription)
            {
                return;
            }

            var description = entity.mobilityPerkDescription;
            var parentId = entity.entityIdentity.value;
            var speedFactor = description.speedBoost;
            var speedFactorActor = contexts.server.GetEntitiesWithPhysicsMoveSpeedFactorParent(parentId);

            ServerEntity debuffActor;

            // With no speed-factor children at all, a self-targeted factor using speedBoost is
            // created.
            if (speedFactorActor == null || speedFactorActor.Count == 0)
            {
                debuffActor = PhysicsMoveSpeedFactorComponentHelper
                    .AddSpeedFactor(contexts.server, parentId, parentId, speedFactor);
            }
            else
            {
                // A reused factor keeps its existing value, so speedBoost is only applied when a
                // new factor is created. Factors this entity parents on other targets are ignored.
                debuffActor = speedFactorActor.FirstOrDefault(a => a.physicsMoveSpeedFactor.target == parentId)
                              ?? PhysicsMoveSpeedFactorComponentHelper
                                  .AddSpeedFactor(contexts.server, parentId, parentId, speedFactor);
            }

            // DestroyAfter is called on the factor entity, not on the perk holder.
            debuffActor.DestroyAfter(description.duration);

            if (Log.IsDebugEnabled())
            {
                Log.Debug($"Evacuation perk activated ({
                    $"entity_id={parentId},"}{
                    $"regen_boost={speedFactor:F2},"}{
                    $"regen_duration={description.duration})"}");
            }
        }
    }
}
