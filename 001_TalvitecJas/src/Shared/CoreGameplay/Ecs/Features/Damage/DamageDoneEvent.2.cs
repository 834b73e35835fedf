/*
 * Event component for one damage registration: source actor and entity, victim, damage kind, hit
 * count, amount, effect flag, victim health before, and source info.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Events]
    public class DamageDoneEvent : IComponent
    {
        public CcgActorId sourceActorId;
        public CcgEntityId sourceId;
        public CcgEntityId victimId;
        public DamageKind damageKind;
        public uint hitsCount;
        public uint damageAmount;
        public bool isEffect;
        public uint healthBefore;
        public DamageSourceInfo sourceInfo;
    }
}
