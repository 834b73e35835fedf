/*
 * Copies state that arrived in the client context onto the server-context entity with the same
 * replication id. The base class is given the client component types and a filter that skips Meta
 * kinds, and it calls back FindByReplicationId and OnEntityLoaded. Entities on both sides are
 * looked up through the primary entity indices named ReplicationId. Only the component types
 * listed in the server entity's Interpolation replication set are synced.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ReplicateClientStateOnServerSystem : ReplicationReflectSystemBase<ClientContext, ClientEntity>
    {
        private readonly Entitas.PrimaryEntityIndex<ClientEntity, uint> _clientIndex;
        private readonly Entitas.PrimaryEntityIndex<ServerEntity, uint> _serverIndex;

        public ReplicateClientStateOnServerSystem(
            Contexts contexts,
            HashSet<uint> removedEntities)
            : base(contexts, ClientComponentsLookup.componentTypes,
                replicationKind => replicationKind != ReplicationKind.Meta,
                removedEntities)
        {
            // Both casts expect the ReplicationId index on each context to be a primary index
            // keyed by uint, matching ReplicationIdComponent.
            _clientIndex =
                (Entitas.PrimaryEntityIndex<ClientEntity, uint>) contexts.client.GetEntityIndex("ReplicationId");
            _serverIndex =
                (Entitas.PrimaryEntityIndex<ServerEntity, uint>) contexts.server.GetEntityIndex("ReplicationId");
        }

        protected override ClientEntity FindByReplicationId(uint replicationId)
        {
            return _clientIndex.GetEntity(replicationId);
        }

        protected override void OnEntityLoaded(ClientEntity entity, uint replicationId)
        {
            var serverEntity = _serverIndex.GetEntity(replicationId);
            // Client entities with no server counterpart are skipped without error.
            if (serverEntity == null)
            {
                return;
            }

            SyncEntityComponents(entity, serverEntity);
        }

        private static void SyncEntityComponents(ClientEntity remoteEntity, ServerEntity serverEntity)
        {
            var replication = serverEntity.replication;
            // A missing or empty Interpolation set means nothing on this entity is synced from the
            // client.
            if (replication.Interpolation == null || replication.Interpolation.count == 0)
            {
                return;
            }

            SyncCharacterComponents(remoteEntity, serverEntity, replication.Interpolation.Shortcuts);
        }

        private static void SyncCharacterComponents(
            ClientEntity remoteEntity,
            ServerEntity serverEntity,
            IReadOnlyCollection<ComponentTypeShortcut> components)
        {
            foreach (var shortcut in components)
            {
                var clientIndex = shortcut.ClientIndex;
                var serverIndex = shortcut.ServerIndex;
                var type = shortcut.Type;
                // Presence on the client decides the outcome: an existing component is copied into
                // a new server component, and an absent one is removed from the server entity if
                // it is there.
                var sourceComponent = (IReplicationComponent) remoteEntity.GetComponentOrNull(clientIndex);
                if (sourceComponent != null)
                {
                    // CopyTo fills the new instance before ReplaceComponent attaches it to the
                    // server entity.
                    var targetComponent = (IReplicationComponent) serverEntity.CreateComponent(serverIndex, type);
                    sourceComponent.CopyTo(targetComponent);
                    serverEntity.ReplaceComponent(serverIndex, targetComponent);
                }
                else
                {
                    if (serverEntity.HasComponent(serverIndex))
                    {
                        serverEntity.RemoveComponent(serverIndex);
                    }
                }
            }
        }
    }
}
