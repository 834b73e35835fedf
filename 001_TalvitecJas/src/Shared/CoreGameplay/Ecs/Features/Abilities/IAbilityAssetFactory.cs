/*
 * Builds an ability's assets on both sides. The client side uses an asset name and a description;
 * the server side uses a ReplicationComponent and a BitBufferSerializer of settings.
 * SerializeForServer writes the settings as bytes into a List<byte> supplied by the caller.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public interface IAbilityAssetFactory
    {
        void CreateClient(ClientEntity abilityEntity, string assetName, IAbilityDescription abilityDescription);
        void CreateServer(ServerContext serverContext, ServerEntity abilityEntity, ReplicationComponent replication,
            BitBufferSerializer settingsBuffer);

        void SerializeForServer(IAbilitySettings settings, List<byte> buffer);
    }
}
