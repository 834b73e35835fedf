/*
 * Each frame, destroys dead characters whose dead.time has reached the configured limit.
 * Everything parented to them on the server is destroyed as well, recursively, together with the
 * matching client entities. Targets are first gathered into a set and destroyed afterwards, and
 * the set is cleared in a finally block even if a destroy throws.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character
{
    public sealed class ServerRemoveDeadCharactersSystem : IExecuteSystem
    {
        private readonly float _maxTimeInDeadState;

        private readonly IGroup<ServerEntity> _deadCharacters;
        private readonly Contexts _contexts;
        private readonly HashSet<ServerEntity> _entitiesToDestroy;

        public ServerRemoveDeadCharactersSystem(Contexts contexts, float maxTimeInDeadState)
        {
            _contexts = contexts;
            _maxTimeInDeadState = maxTimeInDeadState;
            _entitiesToDestroy = new HashSet<ServerEntity>();

            _deadCharacters = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Character, ServerMatcher.Dead));
        }

        public void Execute()
        {
            try
            {
                foreach (ServerEntity deadCharacter in _deadCharacters)
                {
                    // Example with a limit of 3: a character at time 2.9 stays for now, and one at
                    // 3.0 is removed.
                    if (deadCharacter.dead.time < _maxTimeInDeadState)
                    {
                        continue;
                    }

                    // Only collected here; destroying during the group foreach would change the
                    // group while it is being iterated.
                    CollectEntitiesToDestroy(deadCharacter, _entitiesToDestroy);
                }

                foreach (ServerEntity serverEntityToDestroy in _entitiesToDestroy)
                {
                    ClientEntity clientEntity = null;
                    if (serverEntityToDestroy.hasEntityIdentity)
                    {
                        // The client counterpart is found by entity identity first and by
                        // replication id otherwise; with neither match, only the server entity is
                        // destroyed.
                        clientEntity = _contexts.client.GetEntityWithEntityIdentity(serverEntityToDestroy.entityIdentity.value);
                    }

                    if (clientEntity == null && serverEntityToDestroy.hasReplicationId)
                    {
                        clientEntity = _contexts.client.GetEntityWithReplicationId(serverEntityToDestroy.replicationId.Value);
                    }

                    clientEntity?.Destroy();
                    serverEntityToDestroy.Destroy();
                }
            }
            finally
            {
                _entitiesToDestroy.Clear();
            }
        }

        private void CollectEntitiesToDestroy(ServerEntity entity, HashSet<ServerEntity> result)
        {
            // The HashSet drops an entity reached twice, and an entity without EntityIdentity
            // can't have indexed children, so it ends the recursion.
            result.Add(entity);

            if (!entity.hasEntityIdentity)
            {
                return;
            }

            var childEntities = _contexts.server.GetEntitiesWithParent(entity.entityIdentity.value);
            foreach (ServerEntity child in childEntities)
            {
                CollectEntitiesToDestroy(child, result);
            }
        }
    }
}
