/*
 * Replicated list of aim targets, each holding an entity id, an aim zone and a pivot index. The
 * wire format is one count byte followed, for each entry, by a uint id, a zone byte and a pivot
 * byte; ReadFrom consumes fields in exactly the order WriteTo produces them. CopyTo and ReadFrom
 * reuse the destination list rather than replacing it. EqualsTo compares entry by entry in order.
 * Interpolate does no blending and takes the start snapshot as is.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client, Server]
    public class AimMultipleTargetsComponent : IInterpolationComponent
    {
        public List<AimMultipleTargetEntry> entries;

        /// <summary>
        /// Clears before filling so stale entries from a previous read never survive; a count of 0
        /// leaves the list empty but non-null.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            if (entries == null)
                entries = new List<AimMultipleTargetEntry>();
            entries.Clear();
            var count = reader.ReadByte();
            for (int i = 0; i < count; i++)
            {
                var id = CcgEntityId.ValueOf(reader.ReadUInt());
                var zone = (AimZoneKind)reader.ReadByte();
                var pivotIndex = reader.ReadByte();
                entries.Add(new AimMultipleTargetEntry(id, zone, pivotIndex));
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            // Null and empty both serialize as a single zero byte, which reads back as an empty
            // list.
            if (entries == null || entries.Count == 0)
            {
                writer.WriteByte(0);
                return;
            }

            writer.WriteByte((byte)entries.Count);
            foreach (var e in entries)
            {
                writer.WriteUInt(e.Id.Value);
                writer.WriteByte((byte)e.Zone);
                writer.WriteByte(e.PivotIndex);
            }
        }

        /// <summary>
        /// Entries are readonly structs, so AddRange copies their values and the two lists can
        /// change independently afterwards; a component of another type makes the cast throw.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            var other = (AimMultipleTargetsComponent)component;
            if (other.entries == null)
                other.entries = new List<AimMultipleTargetEntry>();
            other.entries.Clear();
            if (entries == null || entries.Count == 0)
                return;
            other.entries.AddRange(entries);
        }

        /// <summary>
        /// Null and empty lists compare equal; otherwise order matters, so [A,B] and [B,A] differ.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (AimMultipleTargetsComponent)component;
            var count = entries?.Count ?? 0;
            var otherCount = other.entries?.Count ?? 0;
            if (count != otherCount)
                return false;
            if (count == 0 && otherCount == 0)
                return true;
            for (int i = 0; i < count; i++)
            {
                if (!entries[i].Equals(other.entries[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// End and progress are ignored, so the list switches wholesale between snapshots.
        /// </summary>
        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            var startComponent = (AimMultipleTargetsComponent)start;
            startComponent.CopyTo(this);
        }
    }

    /// <summary>
    /// Value type whose equality and hash use all three fields, keeping EqualsTo and hash-based
    /// collections consistent.
    /// </summary>
    public readonly struct AimMultipleTargetEntry : IEquatable<AimMultipleTargetEntry>
    {
        public readonly CcgEntityId Id;
        public readonly AimZoneKind Zone;
        public readonly byte PivotIndex;

        public AimMultipleTargetEntry(CcgEntityId id, AimZoneKind zone, byte pivotIndex)
        {
            Id = id;
            Zone = zone;
            PivotIndex = pivotIndex;
        }

        public bool Equals(AimMultipleTargetEntry other)
        {
            return Id.Equals(other.Id) && Zone == other.Zone && PivotIndex == other.PivotIndex;
        }

        public override bool Equals(object obj)
        {
            return obj is AimMultipleTargetEntry other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Id, (int)Zone, PivotIndex);
        }

        public static bool operator ==(AimMultipleTargetEntry left, AimMultipleTargetEntry right) => left.Equals(right);
        public static bool operator !=(AimMultipleTargetEntry left, AimMultipleTargetEntry right) => !left.Equals(right);
    }
}
