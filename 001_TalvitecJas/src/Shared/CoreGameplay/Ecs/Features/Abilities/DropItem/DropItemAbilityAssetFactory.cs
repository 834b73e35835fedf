/*
 * Moves drop item settings between the ability description and the server ability entity.
 * SerializeForServer writes assetName, hitPoints, lifeTime, canBeAttackedByAlly and spawnDelay as
 * bits into a shared static serializer, then copies the resulting bytes out. CreateServer reads
 * the same five values back in that order into an ItemSpawner component marked for replication. On
 * the client, CreateClient only attaches the asset name.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
    public class DropItemAbilityAssetFactory : IAbilityAssetFactory
    {
        public static readonly DropItemAbilityAssetFactory Instance = new DropItemAbilityAssetFactory();
        
        /// <summary>
        /// Static and shared by every call and subclass, so FillBaseBitBuffer clears it first, and
        /// the bytes must be copied out before the next serialization starts.
        /// </summary>
        protected static readonly BitBufferSerializer BitBufferSerializer = new BitBufferSerializer();

        public virtual void CreateClient(ClientEntity abilityEntity, string assetName,
            IAbilityDescription abilityDescription)
        {
            abilityEntity.AddAsset(assetName);
        }

        public virtual void CreateServer(ServerContext serverContext, ServerEntity abilityEntity, ReplicationComponent replication,
            BitBufferSerializer settingsBuffer)
        {
            // The read order must match the write order in FillBaseBitBuffer exactly; reordering
            // either side shifts every later value.
            string assetName = settingsBuffer.ReadString();
            uint hitPoints = settingsBuffer.ReadUInt();
            float lifeTime = settingsBuffer.ReadFloat();
            bool canBeAttackedByAlly = settingsBuffer.ReadBool();
            float spawnDelay = settingsBuffer.ReadFloat();

            ItemSpawnerComponent itemSpawnerComponent = abilityEntity.GetOrAdd<ItemSpawnerComponent>();
            itemSpawnerComponent.assetName.value = assetName;
            itemSpawnerComponent.hitPoints.value = hitPoints;
            itemSpawnerComponent.lifeTime.value = lifeTime;
            itemSpawnerComponent.canBeAttackedByAlly.value = canBeAttackedByAlly;
            itemSpawnerComponent.spawnDelay.value = spawnDelay;

            // ItemSpawner is marked for replication;
            // DropItemAbilityBehavior.EnrichActivationParameters later reads it from the
            // server-context entity that has the ability's identity.
            replication.Add<ItemSpawnerComponent>();
        }

        public virtual void SerializeForServer(IAbilitySettings settings, List<byte> buffer)
        {
            FillBaseBitBuffer(settings);
            int byteCount = BitBufferSerializer.PrepareByteBuffer();
            for (int i = 0; i < byteCount; i++)
            {
                buffer.Add(BitBufferSerializer.ByteBuffer[i]);
            }
        }

        protected void FillBaseBitBuffer(IAbilitySettings settings)
        {
            BitBufferSerializer.BitBuffer.Clear();
            
            // Settings of any other type write nothing, so the buffer stays as Clear left it.
            if (!(settings is IDropItemAbilitySettings dropItemSettings))
            {
                return;
            }

            BitBufferSerializer.WriteString(dropItemSettings.AssetName);
            BitBufferSerializer.WriteUInt(dropItemSettings.HitPoints);
            BitBufferSerializer.WriteFloat(dropItemSettings.LifeTime);
            BitBufferSerializer.WriteBool(dropItemSettings.CanBeAttackedByAlly);
            BitBufferSerializer.WriteFloat(dropItemSettings.SpawnDelay);
        }
    }
}
