/*
 * A per-weapon list that pairs asset names with damage zone group ids, with its own replication
 * code. On the wire it is a one-byte count followed by a string name and a uint id for each entry.
 * CopyTo and EqualsTo work element by element in list order.
 * ClientDamageZoneUtils.FindDamageZoneGroupId reads this list on the server-context weapon to find
 * the group for an asset name.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    [Client, Server, Meta]
    public class DamageZoneGroupsMapComponent : IReplicationComponent, IComponent
    {
        public List<(string, DamageZoneGroupId)> zones;

        public void ReadFrom(IDataReader reader)
        {
            byte count = reader.ReadByte();
            if (zones == null)
                zones = new List<(string, DamageZoneGroupId)>();
            // The list is reused and cleared, so incoming data replaces the old entries instead of
            // adding to them.
            zones.Clear();
            for (; count > 0; count--)
            {
                string assetName = reader.ReadString();
                DamageZoneGroupId groupId = new DamageZoneGroupId(reader.ReadUInt());
                zones.Add((assetName, groupId));
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            // The count goes on the wire as a single byte, matching the ReadByte in ReadFrom.
            writer.WriteByte((byte) zones.Count);
            foreach ((string assetName, DamageZoneGroupId groupId) in zones)
            {
                writer.WriteString(assetName);
                writer.WriteUInt(groupId.Value);
            }
        }

        public void CopyTo(IReplicationComponent component)
        {
            // The cast throws InvalidCastException if the target is a different component type.
            var target = (DamageZoneGroupsMapComponent) component;
            if (target.zones == null)
                target.zones = new List<(string, DamageZoneGroupId)>();
            target.zones.Clear();
            target.zones.AddRange(zones);
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (DamageZoneGroupsMapComponent) component;
            // The comparison depends on order, so the same entries in a different order count as
            // unequal.
            if (zones.Count != other.zones.Count)
                return false;
            for (int index = 0; index < zones.Count; index++)
            {
                if (!zones[index].Equals(other.zones[index]))
                    return false;
            }

            return true;
        }
    }
}
