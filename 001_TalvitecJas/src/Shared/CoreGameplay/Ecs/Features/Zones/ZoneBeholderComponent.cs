/*
 * Tracks which targets sit in which damage zones for one beholder entity, and replicates that
 * between client and server. populatedZones holds the unique (zone, target) pairs, and
 * zonePopulation counts pairs per zone. The extension methods in DamageZoneBeholderCompanion
 * update both together. A ZoneInstanceId names either one specific zone entity or a group zone
 * given by a parent entity plus group id. Serialization and copying carry only populatedZones and
 * rebuild the counts from them.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones
{
    [Client]
    [Server]
    public class ZoneBeholderComponent : IInterpolationComponent, IReplicationComponent, IComponent
    {
        /// <summary>
        /// Per-zone count of pairs in populatedZones. A key can stay at 0 after RemoveEntityInZone,
        /// and readers treat a missing or 0 entry as an empty zone.
        /// </summary>
        public Dictionary<ZoneInstanceId, int> zonePopulation = new();

        /// <summary>
        /// Entries from <see cref="zonePopulation"/>.
        ///
        /// Composed of zone entity id with entity inside it.
        /// </summary>
        public HashSet<DamageZoneBeholderUnit> populatedZones = new();

        /// <summary>
        /// Wire format as written by WriteTo: an int count, then per entry a bool kind flag. True
        /// is followed by the specific zone id; false is followed by the parent id and group id.
        /// The target id comes last, all ids as uints. Counts are rebuilt through
        /// RegisterEntityInZone, so a pair repeated in the stream is counted once.
        /// </summary>
        public void ReadFrom(IDataReader reader) {
            var count = reader.ReadInt();
            populatedZones.Clear();
            zonePopulation.Clear();
            for (var i = 0; i < count; i++) {
                var zoneId = reader.ReadBool()
                    ? ZoneInstanceId.Specific(CcgEntityId.ValueOf(reader.ReadUInt()))
                    : ZoneInstanceId.Group(CcgEntityId.ValueOf(reader.ReadUInt()), new DamageZoneGroupId(reader.ReadUInt()));
                var targetId = CcgEntityId.ValueOf(reader.ReadUInt());
                this.RegisterEntityInZone(zoneId, targetId);
            }
        }

        /// <summary>
        /// Entry order follows HashSet enumeration and is not fixed; ReadFrom does not depend on
        /// order.
        /// </summary>
        public void WriteTo(IDataWriter writer) {
            writer.WriteInt(populatedZones.Count);
            foreach (var entry in populatedZones) {
                if (entry.ZoneId.IsSpecificZone) {
                    writer.WriteBool(true);
                    writer.WriteUInt(entry.ZoneId.SpecificZoneId.Value);
                }
                else {
                    writer.WriteBool(false);
                    writer.WriteUInt(entry.ZoneId.GroupZoneParentId.Value);
                    writer.WriteUInt(entry.ZoneId.GroupId.Value);
                }

                writer.WriteUInt(entry.TargetId.Value);
            }
        }

        /// <summary>
        /// Rebuilds the target from this instance's pairs instead of copying the dictionary, so the
        /// target's counts are recomputed. The cast throws InvalidCastException for any other
        /// component type.
        /// </summary>
        public void CopyTo(IReplicationComponent component) {
            var typed = (ZoneBeholderComponent)component;

            typed.populatedZones.Clear();
            typed.zonePopulation.Clear();
            foreach (var entry in populatedZones) {
                typed.RegisterEntityInZone(entry.ZoneId, entry.TargetId);
            }
        }

        /// <summary>
        /// Compares only the pair sets; zonePopulation is derived from them, so leftover zero-count
        /// keys do not affect equality.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component) {
            var typed = (ZoneBeholderComponent)component;
            return populatedZones.IsEqualByValue(typed.populatedZones);
        }

        /// <summary>
        /// No blending: the state snaps to end whatever the progress, and start is ignored.
        /// </summary>
        public void Interpolate(IComponent start, IComponent end, float progress) {
            ((ZoneBeholderComponent)end).CopyTo(this);
        }
    }

    /// <summary>
    /// The ThreadStatic field gives each thread its own scratch list, created on first use.
    /// Removals are staged there because a HashSet cannot be changed while it is being enumerated.
    /// The list is emptied in finally.
    /// </summary>
    public static class DamageZoneBeholderCompanion {
        [ThreadStatic]
        private static List<DamageZoneBeholderUnit> _reusableEntriesToRemove;

        /// <summary>
        /// Shorthand that registers entityId in the specific zone with entity id zoneId.
        /// </summary>
        public static void RegisterEntityInZone(this ZoneBeholderComponent beholder, CcgEntityId zoneId, CcgEntityId entityId) {
            beholder.RegisterEntityInZone(ZoneInstanceId.Specific(zoneId), entityId);
        }

        /// <summary>
        /// An already present pair returns early, so only new pairs raise the count: registering
        /// (Z, A) twice leaves zonePopulation[Z] at 1.
        /// </summary>
        public static void RegisterEntityInZone(this ZoneBeholderComponent beholder, ZoneInstanceId zoneId, CcgEntityId entityId) {
            if (!beholder.populatedZones.Add(new DamageZoneBeholderUnit(zoneId, entityId))) return;
            if (!beholder.zonePopulation.TryGetValue(zoneId, out var current)) {
                beholder.zonePopulation.Add(zoneId, 1);
            }
            else {
                beholder.zonePopulation[zoneId] = current + 1;
            }
        }

        /// <summary>
        /// Only a pair actually removed lowers the count, which stops at 0 and keeps its key rather
        /// than deleting it.
        /// </summary>
        public static void RemoveEntityInZone(this ZoneBeholderComponent beholder, ZoneInstanceId zoneId, CcgEntityId entityId) {
            if (!beholder.populatedZones.Remove(new DamageZoneBeholderUnit(zoneId, entityId))) return;
            if (!beholder.zonePopulation.TryGetValue(zoneId, out var current)) {
                return;
            }

            if (current > 0) {
                beholder.zonePopulation[zoneId] = current - 1;
            }
        }

        /// <summary>
        /// Removes the pairs in zoneId whose target no longer resolves in the client context or is
        /// not enabled, then subtracts how many were removed. Example: a count of 3 with one
        /// missing and one disabled target ends at 1. An unknown zone or one at 0 returns at once.
        /// </summary>
        public static void RemoveObsoleteEntities(this ZoneBeholderComponent beholder, ClientContext context, ZoneInstanceId zoneId) {
            if (!beholder.zonePopulation.TryGetValue(zoneId, out var current) || current == 0) return;
            var toDelete = _reusableEntriesToRemove ??= new List<DamageZoneBeholderUnit>();
            try {
                var populatedZones = beholder.populatedZones;
                foreach (var entry in populatedZones) {
                    if (entry.ZoneId != zoneId) continue;

                    var targetEntity = context.GetEntityWithEntityIdentity(entry.TargetId);
                    if (targetEntity == null || !targetEntity.isEnabled) {
                        toDelete.Add(entry);
                    }
                }

                foreach (var entry in toDelete) {
                    populatedZones.Remove(entry);
                }

                beholder.zonePopulation[zoneId] -= toDelete.Count;
            }
            finally {
                toDelete.Clear();
            }
        }

        /// <summary>
        /// Shorthand for clearing a specific zone by its entity id, as ClientCleanLostZonesSystem
        /// does.
        /// </summary>
        public static void ClearZone(this ZoneBeholderComponent beholder, CcgEntityId zoneId) {
            beholder.ClearZone(ZoneInstanceId.Specific(zoneId));
        }

        /// <summary>
        /// Drops every pair in zoneId and removes its count key entirely, unlike
        /// RemoveEntityInZone, which leaves 0. A zone whose count is missing or 0 is left as is,
        /// key included.
        /// </summary>
        public static void ClearZone(this ZoneBeholderComponent beholder, ZoneInstanceId zoneId) {
            if (!beholder.zonePopulation.TryGetValue(zoneId, out var current) || current == 0) return;
            var toDelete = _reusableEntriesToRemove ??= new List<DamageZoneBeholderUnit>();
            try {
                var populatedZones = beholder.populatedZones;
                foreach (var entry in populatedZones) {
                    if (entry.ZoneId != zoneId) continue;
                    toDelete.Add(entry);
                }

                foreach (var entry in toDelete) {
                    populatedZones.Remove(entry);
                }

                beholder.zonePopulation.Remove(zoneId);
            }
            finally {
                toDelete.Clear();
            }
        }
    }

    /// <summary>
    /// Key of populatedZones: one target inside one zone instance. Equality and hashing cover both
    /// fields, so one target may appear under several zones.
    /// </summary>
    public readonly struct DamageZoneBeholderUnit : IEquatable<DamageZoneBeholderUnit> {
        public readonly ZoneInstanceId ZoneId;
        public readonly CcgEntityId TargetId;

        public DamageZoneBeholderUnit(ZoneInstanceId zoneId, CcgEntityId targetId) {
            ZoneId = zoneId;
            TargetId = targetId;
        }

        public bool Equals(DamageZoneBeholderUnit other) {
            return ZoneId.Equals(other.ZoneId) && TargetId.Equals(other.TargetId);
        }

        public override bool Equals(object obj) {
            return obj is DamageZoneBeholderUnit other && Equals(other);
        }

        public override int GetHashCode() {
            return HashCode.Combine(ZoneId, TargetId);
        }

        public static bool operator ==(DamageZoneBeholderUnit left, DamageZoneBeholderUnit right) => left.Equals(right);
        public static bool operator !=(DamageZoneBeholderUnit left, DamageZoneBeholderUnit right) => !left.Equals(right);
    }

    /// <summary>
    /// Tagged identifier. A specific zone fills only _specificZoneId, and a group zone fills only
    /// the parent id and group id, with the unused fields left default. Each accessor throws
    /// JasException when read for the wrong kind, so check IsSpecificZone first. Equality and
    /// hashing include every field plus the flag, so a specific id never equals a group id.
    /// </summary>
    public readonly struct ZoneInstanceId : IEquatable<ZoneInstanceId> {
        private readonly CcgEntityId _specificZoneId;
        private readonly CcgEntityId _groupZoneParentId;
        private readonly DamageZoneGroupId _groupId;
        public readonly bool IsSpecificZone;

        public static ZoneInstanceId Specific(CcgEntityId zoneEntityId) => new ZoneInstanceId(zoneEntityId, default, default, true);

        public static ZoneInstanceId Group(CcgEntityId zoneParentEntityId, DamageZoneGroupId groupId) => new ZoneInstanceId(default, zoneParentEntityId, groupId, false);

        private ZoneInstanceId(CcgEntityId specificZoneId, CcgEntityId groupZoneParentId, DamageZoneGroupId groupId, bool isSpecificZone) {
            _specificZoneId = specificZoneId;
            _groupZoneParentId = groupZoneParentId;
            _groupId = groupId;
            IsSpecificZone = isSpecificZone;
        }

        public CcgEntityId SpecificZoneId {
            get {
                if (!IsSpecificZone) ThrowUnexpectedGroupZoneAccess();
                return _specificZoneId;
            }
        }

        public CcgEntityId GroupZoneParentId {
            get {
                if (IsSpecificZone) ThrowUnexpectedSpecificZoneAccess();
                return _groupZoneParentId;
            }
        }

        public DamageZoneGroupId GroupId {
            get {
                if (IsSpecificZone) ThrowUnexpectedSpecificZoneAccess();
                return _groupId;
            }
        }

        public bool Equals(ZoneInstanceId other) {
            return IsSpecificZone == other.IsSpecificZone
                   && Equals(_specificZoneId, other._specificZoneId)
                   && Equals(_groupZoneParentId, other._groupZoneParentId)
                   && _groupId.Equals(other._groupId);
        }

        public override bool Equals(object obj) {
            return obj is ZoneInstanceId other && Equals(other);
        }

        public override int GetHashCode() {
            return HashCode.Combine(_specificZoneId, _groupZoneParentId, _groupId, IsSpecificZone);
        }

        public static bool operator ==(ZoneInstanceId left, ZoneInstanceId right) => left.Equals(right);
        public static bool operator !=(ZoneInstanceId left, ZoneInstanceId right) => !left.Equals(right);

        private static void ThrowUnexpectedGroupZoneAccess() => throw new JasException("Unexpected attempt to get specific zone identifier of group zone identifier.");
        private static void ThrowUnexpectedSpecificZoneAccess() => throw new JasException("Unexpected attempt to access group identifier parts from specific zone identifier.");
    }
}
