/*
 * Pending instant hits queued against one victim. The primary index on victimId allows at most one
 * such entity per victim. Each HermitDotInstantDamage entry records the acting actor, the damaging
 * entity and the unscaled amount.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [Server]
    public class HermitDotDelayedInstantDamage : IComponent
    {
        [PrimaryEntityIndex]
        public CcgEntityId victimId;
        public List<HermitDotInstantDamage> deferredDamage;
    }

    public readonly struct HermitDotInstantDamage
    {
        public readonly CcgActorId SourceActorId;
        public readonly CcgEntityId SourceId;
        public readonly uint Amount;

        public HermitDotInstantDamage(CcgActorId sourceActorId, CcgEntityId sourceId, uint amount)
        {
            SourceActorId = sourceActorId;
            SourceId = sourceId;
            Amount = amount;
        }
    }
}
