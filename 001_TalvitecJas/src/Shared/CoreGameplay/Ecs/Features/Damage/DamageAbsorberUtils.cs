/*
 * Read-only queries over the damage absorber entities attached to an entity, found by entity id
 * through the server context's absorber index. One method reports the HP of the top active
 * absorber in priority order. Another tells whether any absorber is active, and a third adds the
 * entity's own health to that of its active extra-health absorbers. None of them changes a health
 * value.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public static class DamageAbsorberUtils
    {
        /// <summary>
        /// One list per thread, reused across calls so no list is allocated each time; it is filled
        /// and emptied within a single call.
        /// </summary>
        [System.ThreadStatic]
        private static List<ServerEntity> _reusableDamageAbsorbers;

        ///
        /// Tries to get current and maximum HP of the top-priority active damage absorber.
        /// Returns false if there are no active absorbers.
        ///
        public static bool GetTopActiveDamageAbsorberHitPoints(Contexts contexts, CcgEntityId entityId,
            out uint current, out uint max)
        {
            var damageAbsorbers = _reusableDamageAbsorbers ??= new List<ServerEntity>();

            try
            {
                var absorbersHashSet = contexts.server.GetEntitiesWithDamageAbsorber(entityId);

                damageAbsorbers.AddRange(absorbersHashSet);
                // Sorting with the priority comparer puts the highest priority first, so the loop
                // returns on the first active absorber it meets.
                damageAbsorbers.Sort(DamageAbsorbersPriorityComparer.Instance);

                foreach (var damageAbsorber in damageAbsorbers)
                {
                    if (!damageAbsorber.isActive)
                        continue;

                    // If the top active absorber is a self energy shield, the method reports no
                    // absorber HP at all rather than looking further down.
                    if (damageAbsorber.hasSelfEnergyShield)
                    {
                        current = 0u;
                        max = 0u;
                        return false;
                    }

                    var absorberCurrent = damageAbsorber.health.value;
                    // An emptied top absorber also yields false and does not fall through to a
                    // lower-priority one.
                    if (absorberCurrent == 0u)
                    {
                        current = 0u;
                        max = 0u;
                        return false;
                    }

                    current = absorberCurrent;
                    max = damageAbsorber.maxHealth.value;
                    return true;
                }

                current = 0u;
                max = 0u;
                return false;
            }
            finally
            {
                // Clearing in finally keeps the shared list empty for the next call even if a
                // lookup throws.
                damageAbsorbers.Clear();
            }
        }

        public static bool HasActiveDamageAbsorbers<TEntity>(
            Contexts contexts, TEntity entity
        ) where TEntity : class, IEntityIdentityEntity =>
            entity.hasEntityIdentity && HasActiveDamageAbsorbers(contexts.server, entity.entityIdentity.value);

        public static bool HasActiveDamageAbsorbers(ServerContext context, CcgEntityId entityId)
        {
            var damageAbsorberEntities = context.GetEntitiesWithDamageAbsorber(entityId);
            if (damageAbsorberEntities.Count == 0) return false;

            foreach (var damageAbsorber in damageAbsorberEntities)
            {
                if (damageAbsorber.isActive)
                {
                    return true;
                }
            }

            return false;
        }

        public static void GetTotalHealth(ServerContext context, CcgEntityId entityId, out uint health, out uint maxHealth)
        {
            health = 0u;
            maxHealth = 0u;

            var entity = context.GetEntityWithEntityIdentity(entityId);
            if (entity == null) return;

            health = entity.hasHealth ? entity.health.value : 0;
            maxHealth = entity.hasMaxHealth ? entity.maxHealth.value : 0;

            var damageAbsorberEntities = context.GetEntitiesWithDamageAbsorber(entityId);
            if (damageAbsorberEntities.Count == 0) return;

            foreach (var damageAbsorber in damageAbsorberEntities)
            {
                // Only active absorbers with ExtraHealth priority count: own health 100/150 plus
                // an active 30/50 extra-health absorber gives 130/200.
                if (damageAbsorber.isActive && damageAbsorber.damageAbsorber.priority == DamageAbsorbersPriority.ExtraHealth)
                {
                    health += damageAbsorber.health.value;
                    maxHealth += damageAbsorber.maxHealth.value;
                }
            }
        }
    }
}
