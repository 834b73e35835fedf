/*
 * State of one running damage over time: the damage still to deal, the per-tick amount and the
 * time toward the next tick. It is indexed by victim so new stacks are refused while one runs.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [Server]
    public class HermitDotEffect : IComponent
    {
        [EntityIndex]
        public CcgEntityId victimId;
        public CcgActorId sourceActorId;
        public CcgEntityId sourceId;
        public uint damageToDeal;
        public uint damagePerTick;
        public float tick;
        public float tickDuration;
    }
}
