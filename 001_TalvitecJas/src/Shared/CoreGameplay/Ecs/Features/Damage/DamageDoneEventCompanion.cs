/*
 * Extension that records damage by creating a new entity in the events context with a
 * DamageDoneEvent carrying every argument.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public static class DamageDoneEventCompanion
    {
        public static void RegisterDamage(
            this Contexts contexts,
            CcgActorId sourceActorId,
            CcgEntityId sourceId,
            CcgEntityId victimId,
            DamageKind damageKind,
            bool isEffect,
            uint hitsCount,
            uint damageAmount,
            uint healthBefore,
            DamageSourceInfo sourceInfo = null)
        {
            // A zero amount creates no event, so listeners only ever see positive damage.
            if (damageAmount == 0u) return;

            contexts.events.CreateEntity().AddDamageDoneEvent(
                sourceActorId, sourceId, victimId, damageKind, hitsCount, damageAmount, isEffect, healthBefore, sourceInfo
            );
        }
    }
}
