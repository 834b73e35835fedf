/*
 * Replicated description of an on-damage trigger that carries only the damage kind mask. The
 * reader and writer move the mask as a single unsigned int, so the two must stay in the same
 * format.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    public class DotEffectOnDamageTriggerDescriptionComponent : IReplicationComponent, IComponent
    {
        public DamageKind damageMask;

        public void ReadFrom(IDataReader reader)
        {
            // The whole mask is stored as one value, so combined flag bits survive the round trip.
            damageMask = (DamageKind)reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt((uint)damageMask);
        }

        public void CopyTo(IReplicationComponent component)
        {
            // CopyTo and EqualsTo cast directly, so passing a component of another type throws
            // InvalidCastException.
            var compDotEffectOnDamageTrigger = (DotEffectOnDamageTriggerDescriptionComponent)component;
            compDotEffectOnDamageTrigger.damageMask = damageMask;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var compDotEffectOnDamageTrigger = (DotEffectOnDamageTriggerDescriptionComponent)component;
            return compDotEffectOnDamageTrigger.damageMask == damageMask;
        }
    }
}
