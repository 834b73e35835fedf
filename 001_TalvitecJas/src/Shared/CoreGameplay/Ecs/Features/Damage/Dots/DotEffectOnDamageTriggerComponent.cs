/*
 * Trigger that fires on damage whose kind is in damageMask; damageSourceId is set to the dot
 * source's identity.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    [Server]
    [Client]
    public class DotEffectOnDamageTriggerComponent : IComponent
    {
        public CcgEntityId damageSourceId;
        public DamageKind damageMask;
    }
}
