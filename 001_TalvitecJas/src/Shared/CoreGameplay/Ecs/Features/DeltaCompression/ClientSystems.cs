/*
 * Three client systems act on server state received over the network.
 * ClientHandleDeltaNetSyncSystem applies each ServerStateDelta to the shared Contexts, stores its
 * version on the local player and raises client.isServerStateReceived.
 * ClientResetServerStateReceivedFlagSystem lowers that flag unconditionally, so the flag is true
 * only between a successful apply and the next reset. ClientCleanupDestroyedServerEntitiesSystem
 * destroys every server-context entity that carries the Destroy component.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using System.Collections.Generic;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression {
    public class ClientCleanupDestroyedServerEntitiesSystem : IExecuteSystem {
        private readonly IGroup<ServerEntity> _destroyedEntities;
        private readonly List<ServerEntity>   _reusable = new List<ServerEntity>();

        public ClientCleanupDestroyedServerEntitiesSystem(Contexts contexts) {
            _destroyedEntities = contexts.server.GetGroup(ServerMatcher.Destroy);
        }

        public void Execute() {
            if (_destroyedEntities.count == 0) {
                return;
            }

            try {
                // Destroying an entity removes it from the group, so entities are gathered into a
                // list first rather than destroyed while the group is being enumerated.
                foreach (var entity in _destroyedEntities) {
                    _reusable.Add(entity);
                }

                foreach (var entity in _reusable) {
                    entity.Destroy();
                }
            }
            finally {
                // Clearing in finally keeps the list empty for the next frame even if a Destroy
                // call throws partway through.
                _reusable.Clear();
            }
        }
    }

    public class ClientHandleDeltaNetSyncSystem : NetworkMessageHandlerBase<ServerContext, ServerEntity, ServerStateDelta> {
        public ClientHandleDeltaNetSyncSystem(Contexts contexts) : base(contexts) { }

        protected override void Handle(ServerStateDelta message) {
            // When the copy reports failure, neither the frame nor the received flag is touched.
            if (!message.context.CopyTo(Contexts, message.version)) {
                return;
            }

            SetLastKnownServerFrame(message.version);
            Contexts.client.isServerStateReceived = true;
        }

        private void SetLastKnownServerFrame(uint frame) {
            var clientContext = Contexts.client;
            // If no entity has the local player's actor id, no frame is recorded, but Handle still
            // sets the received flag afterwards.
            var localPlayer   = clientContext.GetEntityWithActor(clientContext.localPlayer.Id);
            if (localPlayer == null) {
                return;
            }

            // Writing the field of an existing component avoids a second Add, which would throw
            // for a component already present.
            if (localPlayer.hasLastKnownServerState) {
                localPlayer.lastKnownServerState.value = frame;
            }
            else {
                localPlayer.AddLastKnownServerState(frame);
            }
        }
    }

    public class ClientResetServerStateReceivedFlagSystem : IExecuteSystem {
        readonly Contexts _contexts;

        public ClientResetServerStateReceivedFlagSystem(Contexts contexts) {
            _contexts = contexts;
        }

        public void Execute() {
            _contexts.client.isServerStateReceived = false;
        }
    }
}
