/*
 * Forwards bot spawn requests. Each client entity carrying a SpawnBotRequest has its request
 * scheduled as an RPC call and is then destroyed, so each request is sent once.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientSpawnBotSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _requestsSpawnBots;

        /// <summary>
        /// Reused list that is cleared on every Execute. It holds the entities to destroy after the
        /// loop.
        /// </summary>
        private readonly List<ClientEntity> _cleanupEntity = new List<ClientEntity>();
        
        public ClientSpawnBotSystem(Contexts contexts)
        {
            _contexts = contexts;
            _requestsSpawnBots = contexts.client.GetGroup(ClientMatcher.SpawnBotRequest);
        }

        public void Execute()
        {
            _cleanupEntity.Clear();

            foreach (var e in _requestsSpawnBots)
            {
                var request = e.spawnBotRequest.spawnRequest;
                Rpc.ScheduleRpcCall(_contexts, request);
                _cleanupEntity.Add(e);
            }

            // Destroying happens after the group loop, because destroying an entity removes it
            // from the group being enumerated.
            foreach (var e in _cleanupEntity)
            {
                e.Destroy();
            }
        }
    }
}
