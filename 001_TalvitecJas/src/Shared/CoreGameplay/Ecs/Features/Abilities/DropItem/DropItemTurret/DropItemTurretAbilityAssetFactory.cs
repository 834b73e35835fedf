/*
 * Turns turret-drop ability settings into bytes and rebuilds server ability state from them.
 * SerializeForServer writes the base drop-item fields through FillBaseBitBuffer, then a weapon
 * count followed by name/damage pairs, and copies the prepared bytes from the shared
 * BitBufferSerializer into the caller's list. CreateServer reads the base fields through the base
 * class, then reads the same count and pairs into a TurretSpawner component and registers that
 * component for replication.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    public class DropItemTurretAbilityAssetFactory : DropItemAbilityAssetFactory
    {
        public static readonly DropItemTurretAbilityAssetFactory Instance = new DropItemTurretAbilityAssetFactory();

        public override void CreateServer(ServerContext serverContext, ServerEntity abilityEntity, ReplicationComponent replication, BitBufferSerializer settingsBuffer)
        {
            base.CreateServer(serverContext, abilityEntity, replication, settingsBuffer);

            // Must read in exactly the order SerializeForServer writes: base fields, then the
            // count, then alternating string and uint per weapon.
            var count   = settingsBuffer.ReadInt();
            var weapons = new List<string>();
            var damages = new List<uint>();
            for (var i = 0; i < count; i++)
            {
                weapons.Add(settingsBuffer.ReadString());
                damages.Add(settingsBuffer.ReadUInt());
            }

            // The two arrays stay index-aligned because each loop pass adds exactly one weapon and
            // one damage.
            abilityEntity.AddTurretSpawner(weapons.ToArray(), damages.ToArray());
            replication.Add<TurretSpawnerComponent>();
        }

        public override void SerializeForServer(IAbilitySettings settings, List<byte> buffer)
        {
            FillBaseBitBuffer(settings);

            if (!(settings is IDropItemTurretAbilitySettings actualSettings))
                return;

            var weaponsCount = actualSettings.Weapons.Length;

            DropItemAbilityAssetFactory.BitBufferSerializer.WriteInt(weaponsCount);
            foreach (var weapon in actualSettings.Weapons)
            {
                DropItemAbilityAssetFactory.BitBufferSerializer.WriteString(weapon.Name);
                DropItemAbilityAssetFactory.BitBufferSerializer.WriteUInt(weapon.Damage);
            }

            // PrepareByteBuffer returns how many bytes are ready, and the loop copies exactly that
            // many from ByteBuffer into the caller's list.
            var nb = DropItemAbilityAssetFactory.BitBufferSerializer.PrepareByteBuffer();
            for (var i = 0; i < nb; i++)
            {
                buffer.Add(DropItemAbilityAssetFactory.BitBufferSerializer.ByteBuffer[i]);
            }
        }
    }
}
