/*
 * Networked description of an effect on a victim: damage kind, duration, time left before removal,
 * damage amount and stack count. The component serializes its fields in a fixed order and copies
 * and compares itself for replication. Interpolation blends only timeToDestroy.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState
{
    [Client]
    [Server]
    public class EffectStateComponent : IInterpolationComponent, IAutoReplicationMarker
    {
        /// <summary>
        /// The index lets systems look up effect states by victim, as DotEffectStateUtilities does
        /// with GetEntitiesWithEffectState.
        /// </summary>
        [EntityIndex]
        public CcgEntityId victimId;
        
        public DamageKind damageKind;
        
        public float duration;

        public float timeToDestroy;
        
        public uint damageAmount;
        
        public uint stackAmount;

        /// <summary>
        /// ReadFrom must consume fields in exactly the order and widths WriteTo emits: a uint id, a
        /// single byte for the kind, two floats, then two uints.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            victimId = CcgEntityId.ValueOf(reader.ReadUInt());
            damageKind = (DamageKind)reader.ReadByte();
            duration = reader.ReadFloat();            
            timeToDestroy = reader.ReadFloat();
            damageAmount = reader.ReadUInt();
            stackAmount = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(victimId.Value);
            writer.WriteByte((byte)damageKind);
            writer.WriteFloat(duration);
            writer.WriteFloat(timeToDestroy);
            writer.WriteUInt(damageAmount);
            writer.WriteUInt(stackAmount);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var effectStateComponent = (EffectStateComponent) component;
            effectStateComponent.victimId = victimId;
            effectStateComponent.damageKind = damageKind;
            effectStateComponent.duration = duration;
            effectStateComponent.timeToDestroy = timeToDestroy;
            effectStateComponent.damageAmount = damageAmount;
            effectStateComponent.stackAmount = stackAmount;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var comp = (EffectStateComponent)component;
            // Floats within 0.01 of each other count as equal, so a timeToDestroy of 2.004 matches
            // 2.0. Ids, kind and counts must match exactly.
            return comp.victimId.Equals(victimId)
                   && comp.damageKind == damageKind
                   && Mathf.Abs(comp.duration - duration) < 0.01f
                   && Mathf.Abs(comp.timeToDestroy - timeToDestroy) < 0.01f
                   && comp.damageAmount == damageAmount
                   && comp.stackAmount == stackAmount;
        }

        /// <summary>
        /// Only timeToDestroy is blended and every other field snaps to the end state. Example:
        /// start 4, end 2 and progress 0.25 give 4 + (2 - 4) * 0.25 = 3.5.
        /// </summary>
        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            var startComp = (EffectStateComponent) start;
            var endComp = (EffectStateComponent) end;
            victimId = endComp.victimId;
            damageKind = endComp.damageKind;
            duration = endComp.duration;
            damageAmount = endComp.damageAmount;
            stackAmount = endComp.stackAmount;
            timeToDestroy = Mathf.Lerp(startComp.timeToDestroy, endComp.timeToDestroy, progress);
        }
    }
}
