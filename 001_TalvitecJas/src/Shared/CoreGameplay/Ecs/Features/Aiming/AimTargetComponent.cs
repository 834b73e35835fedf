/*
 * Replicated aim target for a character, made up of the target entity id, zone kind and aim point
 * index. Interpolate ignores progress and the start state and copies the end state, so the value
 * switches at once instead of blending. WriteTo sends the id as a uint followed by two single
 * bytes, and ReadFrom reads them back in the same order.
 */
using System;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client]
    [Server]
    public class AimTargetComponent : IInterpolationComponent
    {
        public CcgEntityId id;
        public AimZoneKind aimZone;
        public byte aimPointIndex;

        public void CopyTo(IReplicationComponent component)
        {
            var toComponent = (AimTargetComponent) component;
            toComponent.id = id;
            toComponent.aimZone = aimZone;
            toComponent.aimPointIndex = aimPointIndex;
        }

        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            var endComponent = (AimTargetComponent) end;
            id = endComponent.id;
            aimZone = endComponent.aimZone;
            aimPointIndex = endComponent.aimPointIndex;
        }

        public void ReadFrom(IDataReader reader)
        {
            id = CcgEntityId.ValueOf(reader.ReadUInt());
            aimZone = (AimZoneKind) reader.ReadByte();
            aimPointIndex = reader.ReadByte();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(id.Value);
            // The byte cast means AimZoneKind values must fit in a byte to round-trip.
            writer.WriteByte((Byte) aimZone);
            writer.WriteByte(aimPointIndex);
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            // The cast throws when given a component of a different type.
            return Equals((AimTargetComponent) component);
        }

        private bool Equals(AimTargetComponent other)
        {
            return id.Equals(other.id)
                   && aimZone == other.aimZone
                   && other.aimPointIndex == aimPointIndex;
        }
    }
}
