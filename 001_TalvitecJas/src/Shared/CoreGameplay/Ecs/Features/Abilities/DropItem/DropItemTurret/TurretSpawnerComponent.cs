/*
 * Replicated weapon list of a turret spawner, kept as two arrays in which weapons[i] and
 * damages[i] describe one weapon. It is written as a count followed by name/uint pairs, the same
 * layout DropItemTurretAbilityAssetFactory reads from the settings bytes, and read back into fresh
 * arrays.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    [Client]
    [Server]
    public class TurretSpawnerComponent : IReplicationComponent
    {
        public string[] weapons;
        public uint[] damages;

        public void ReadFrom(IDataReader reader)
        {
            // A length of zero yields two empty arrays, not null.
            var length = reader.ReadInt();
            var weaponList = new List<string>();
            var damageList = new List<uint>();
            for (var i = 0; i < length; i++)
            {
                weaponList.Add(reader.ReadString());
                damageList.Add(reader.ReadUInt());
            }

            weapons = weaponList.ToArray();
            damages = damageList.ToArray();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(weapons.Length);
            // damages is indexed with the same i, so it must be at least as long as weapons.
            for (var i = 0; i < weapons.Length; i++)
            {
                writer.WriteString(weapons[i]);
                writer.WriteUInt(damages[i]);
            }

        }
        public void CopyTo(IReplicationComponent component)
        {
            var actual = (TurretSpawnerComponent) component;
            // New arrays are allocated so the target never shares arrays with the source.
            actual.weapons = new string[weapons.Length];
            actual.damages = new uint[damages.Length];
            weapons.CopyTo(actual.weapons, 0);
            damages.CopyTo(actual.damages, 0);
        }
        /// <summary>
        /// Only the weapons lengths are compared. The loop then compares names with Equals and
        /// damages by value, and returns false at the first difference.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            var actual = (TurretSpawnerComponent) component;
            if (weapons.Length != actual.weapons.Length)
                return false;
            for (var i = 0; i < weapons.Length; i++)
            {
                if (!weapons[i].Equals(actual.weapons[i]) || damages[i] != actual.damages[i])
                    return false;
            }

            return true;
        }
    }
}
