/*
 * Applies damage to a target on the server. It first drains the target's active damage absorbers
 * in priority order and then its own health, and it registers a damage event for each part taken.
 * When health reaches zero it kills or destroys the target. The incoming amount is first scaled by
 * the target's damage factors. It returns the damage actually dealt, and it does nothing outside
 * the battle state, for zero damage, or for an invulnerable target.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public static class DamageUtils
    {
        /// <summary>
        /// Per-thread reusable list, filled and cleared inside each DoDamage call.
        /// </summary>
        [ThreadStatic]
        private static List<ServerEntity> _reusableDamageAbsorbers;

        public static int DoDamage(
            this Contexts contexts,
            CcgActorId sourceActorId, CcgEntityId sourceId, CcgEntityId targetId,
            DamageKind damageKind, bool isEffect, uint hitsCount, uint damageAmount,
            DamageSourceInfo sourceInfo = null)
        {
            if (damageAmount == 0u) return 0;
            if (!contexts.IsBattleState()) return 0;

            var damageAbsorbers = _reusableDamageAbsorbers ??= new List<ServerEntity>();

            try
            {
                var damageDone = 0L;

                var serverContext = contexts.server;
                var targetEntity = serverContext.GetEntityWithEntityIdentity(targetId);
                // A missing target is allowed: absorbers indexed under its id can still take
                // damage.
                if (targetEntity != null && targetEntity.isInvulnerable) return 0;

                var damageAbsorbersHashSet = serverContext.GetEntitiesWithDamageAbsorber(targetId);

                damageAbsorbers.AddRange(damageAbsorbersHashSet);
                damageAbsorbers.Sort(DamageAbsorbersPriorityComparer.Instance);

                var damageFactor = GetDamageFactor(contexts, targetId);
                // Scaling happens before the split into hits: 100 damage with factors 0.5 and 1.5
                // gives 100 * 0.75 = 75. Rounding down to zero ends the call.
                damageAmount = (uint)Mathf.RoundToInt(damageAmount * damageFactor);
                if (damageAmount == 0u) return 0;

                // The per-hit damage is at least 1 so the hit counts below never divide by zero.
                // For example, 75 damage over 4 hits gives 18, so an absorber taking 40 reports 2
                // hits. hitsCount itself must be non-zero, since it is a divisor here.
                var singleHitDamage = Math.Max(1u, damageAmount / hitsCount);

                // Source info is resolved once and shared by every event this call registers.
                sourceInfo ??= DamageSourceInfo.FromEntity(contexts, sourceActorId, sourceId);

                foreach (var damageAbsorber in damageAbsorbers)
                {
                    if (!damageAbsorber.isActive) continue;

                    // Each active absorber takes as much as its health allows, highest priority
                    // first; the remainder passes to the next absorber and finally to the target.
                    var takenDamage = Math.Min(damageAbsorber.health.value, damageAmount);
                    damageAbsorber.health.value -= takenDamage;

                    // Health before the hit is rebuilt from the value after subtraction.
                    var currentHealthBefore = damageAbsorber.health.value + takenDamage;
                    contexts.RegisterDamage(sourceActorId, sourceId, targetId, damageKind, isEffect,
                        takenDamage / singleHitDamage, takenDamage, currentHealthBefore, sourceInfo);

                    damageAmount -= takenDamage;
                    damageDone += takenDamage;

                    if (damageAmount == 0u) return (int) damageDone;
                }

                // With no target entity, damage left over after the absorbers is dropped.
                if (targetEntity == null) return (int) damageDone;

                var takenHealthDamage = Math.Min(targetEntity.health.value, damageAmount);
                // The event is registered before the subtraction, so it receives the health before
                // the hit.
                contexts.RegisterDamage(sourceActorId, sourceId, targetId, damageKind, isEffect,
                    takenHealthDamage / singleHitDamage, takenHealthDamage, targetEntity.health.value, sourceInfo);
                targetEntity.health.value -= takenHealthDamage;
                damageDone += takenHealthDamage;

                if (targetEntity.health.value > 0u) return (int) damageDone;
                // An immortal target may stay at zero health without dying.
                if (targetEntity.isImmortal) return (int) damageDone;
                // Characters and big turret bosses are only marked dead; any other target is
                // marked dead and also flagged for destruction.
                if (targetEntity.hasCharacter || targetEntity.hasBigTurretBoss)
                {
                    KillUtils.Kill(sourceActorId, targetEntity);
                }
                else
                {
                    KillUtils.DestroyObject(Maybe.Some(sourceActorId), targetEntity);
                }

                return (int) damageDone;
            }
            finally
            {
                damageAbsorbers.Clear();
            }
        }

        private static float GetDamageFactor(Contexts contexts, CcgEntityId targetId)
        {
            var serverContext = contexts.server;
            var damageFactorEntities = serverContext.GetEntitiesWithDamageFactorOf(targetId);

            if (damageFactorEntities.Count <= 0) return 1f;

            var debuffFactor = 1f;
            var buffFactor = 1f;

            foreach (var serverEntity in damageFactorEntities)
            {
                var factor = serverEntity.damageFactorOf.value;
                debuffFactor = Mathf.Min(debuffFactor, factor);
                buffFactor = Mathf.Max(buffFactor, factor);
            }

            // Only the strongest debuff and the strongest buff count: factors 0.5, 0.8 and 1.5
            // give 0.5 * 1.5 = 0.75, and the 0.8 has no effect.
            return debuffFactor * buffFactor;
        }
    }
}
