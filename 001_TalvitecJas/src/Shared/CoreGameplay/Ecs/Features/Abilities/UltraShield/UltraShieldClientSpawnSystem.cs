/*
 * Consumes ultra shield spawn requests. For each one it copies the server entity's
 * UltraShieldAbility component onto the client entity with the same identity. A request stays
 * until that client entity exists, so it is retried on later Execute calls.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldClientSpawnSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _requests;
        private readonly List<ClientEntity> _entitiesToDestroy;

        public UltraShieldClientSpawnSystem(Contexts contexts)
        {
            _contexts = contexts;
            _requests = contexts.client.GetGroup(ClientMatcher.UltraShieldClientSpawnRequest);
            _entitiesToDestroy = new List<ClientEntity>();
        }

        public void Execute()
        {
            if(_requests.count == 0)
            {
                return;
            }

            var clientContext = _contexts.client;
            var serverContext = _contexts.server;
            
            foreach (var request in _requests)
            {
                var entityId = request.ultraShieldClientSpawnRequest.abilityEntityId;
                var serverEntity = serverContext.GetEntityWithEntityIdentity(entityId);
                // A missing client entity leaves the request in place for the next Execute.
                var clientEntity = clientContext.GetEntityWithEntityIdentity(entityId);
                if (clientEntity != null)
                {
                    _entitiesToDestroy.Add(request);
                    serverEntity.ultraShieldAbility.CopyTo(clientEntity);
                }
            }

            // Requests are destroyed after the loop, because destroying one during the foreach
            // would remove it from the group being iterated.
            foreach (var clientEntity in _entitiesToDestroy)
            {
                clientEntity.Destroy();
            }
            _entitiesToDestroy.Clear();
        }
    }
}
