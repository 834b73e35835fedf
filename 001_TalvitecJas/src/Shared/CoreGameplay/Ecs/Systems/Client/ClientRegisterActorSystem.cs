/*
 * Waits until the local player's actor exists in the server context, then copies its ReplicationId
 * onto the client actor entity and adds Replication. After that it latches, so later calls return
 * at once.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Client
{
    // Синхронизирует с сервером ReplicationId для актера на клиенте.
    public class ClientRegisterActorSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly CcgActorId _playerActorId;
        /// <summary>
        /// Once set, Execute does nothing, which also keeps the Add calls from running twice on the
        /// same entity.
        /// </summary>
        private bool _replicationIdApplied;

        public ClientRegisterActorSystem(Contexts contexts, CcgActorId playerActorId)
        {
            _contexts = contexts;
            _playerActorId = playerActorId;
        }

        public void Execute()
        {
            if (_replicationIdApplied) {
                return;
            }

            var serverPlayer = _contexts.server.GetEntityWithActor(_playerActorId);
            if (serverPlayer == null) {
                return;
            }

            // Assumes the client actor entity exists once the server one does; there is no null
            // check.
            var clientPlayer = _contexts.client.GetEntityWithActor(_playerActorId);
            clientPlayer.AddReplicationId(serverPlayer.replicationId.Value);
            clientPlayer.AddReplication();
            _replicationIdApplied = true;
        }
    }
}
