/*
 * Each frame, decides for this client which entities are simulated locally and which are
 * interpolated from the network. Player characters that the local player does not own get
 * interpolation and lose Replication. For each server entity with an AiBrain, the matching client
 * entity gets the server's replication id. It then gets Replication without client interpolation
 * when the brain's owner is the local player, or interpolation without Replication otherwise.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiClientConfigureReplication : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _allPlayerCharacters;
        private readonly IGroup<ServerEntity> _aiEntities;
        private readonly PrimaryEntityIndex<ClientEntity, CcgEntityId> _entitiesByIdOnClient;

        public AiClientConfigureReplication(Contexts contexts)
        {
            _contexts = contexts;
            _aiEntities = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.AiBrain, ServerMatcher.EntityIdentity));
            _allPlayerCharacters = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.Character, ClientMatcher.EntityIdentity, ClientMatcher.Replication));
            // Looks up client entities by CcgEntityId; GetEntity returns null when no client
            // entity has that id yet.
            _entitiesByIdOnClient = (PrimaryEntityIndex<ClientEntity, CcgEntityId>) contexts.client.GetEntityIndex("EntityIdentity");
        }

        public void Execute()
        {
            var localPlayerId = _contexts.client.localPlayer.Id;
            ConfigurePlayerCharacters(localPlayerId);
            ConfigureAutonomousAiEntities(localPlayerId);
        }

        private void ConfigurePlayerCharacters(CcgActorId localPlayerId)
        {
            // GetEntities gives an array, so removing Replication, which takes the entity out of
            // this group, is allowed during the loop.
            foreach (var playerCharacter in _allPlayerCharacters.GetEntities())
            {
                // Skips characters owned by the local player, which keep their current setup.
                if (AiCompanion.OwnerIs(playerCharacter, _contexts, localPlayerId)) continue;

                if (!playerCharacter.hasClientInterpolation)
                {
                    playerCharacter.AddInterpolation();
                }

                if (playerCharacter.hasReplication)
                {
                    playerCharacter.RemoveReplication();
                }
            }
        }

        private void ConfigureAutonomousAiEntities(CcgActorId localPlayerId)
        {
            foreach (var aiEntity in _aiEntities)
            {
                var clientAiEntity = _entitiesByIdOnClient.GetEntity(aiEntity.entityIdentity.value);
                // The server entity may not have a client counterpart yet; it is picked up again
                // on a later frame.
                if (clientAiEntity == null) continue;

                if (clientAiEntity.hasReplicationId)
                {
                    // Assigns the field in place on the existing component instead of replacing
                    // the component.
                    clientAiEntity.replicationId.Value = aiEntity.replicationId.Value;
                }
                else
                {
                    clientAiEntity.AddReplicationId(aiEntity.replicationId.Value);
                }

                // Only the brain's owner simulates the bot locally; every other client
                // interpolates it.
                if (aiEntity.aiBrain.ownerId == localPlayerId)
                {
                    clientAiEntity.AddReplication();
                    if (clientAiEntity.hasClientInterpolation)
                    {
                        clientAiEntity.RemoveClientInterpolation();
                    }
                }
                else
                {
                    if (!clientAiEntity.hasClientInterpolation)
                    {
                        clientAiEntity.AddInterpolation();
                    }

                    if (clientAiEntity.hasReplication)
                    {
                        clientAiEntity.RemoveReplication();
                    }
                }
            }
        }
    }
}
