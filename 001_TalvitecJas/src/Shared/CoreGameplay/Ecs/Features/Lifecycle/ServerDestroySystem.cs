/*
 * Counts down destroy delays on server entities each frame and destroys those whose time has run
 * out. Execute subtracts the frame time from every entity in the Destroy group. It collects
 * expired entities into a reused list before destroying any, because destroying while iterating
 * would change the group. Destroying a server entity that has an identity also marks every client
 * entity whose parent is that identity for destruction with zero delay.
 */
using Entitas;
using JetBrains.Annotations;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    public class ServerDestroySystem : IExecuteSystem
    {
        private readonly List<ServerEntity> _destroyTargets = new List<ServerEntity>();
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _destroyCandidates;
        private readonly Contexts _contexts;
        public ServerDestroySystem(Contexts contexts, ITimeService timeService)
        {
            _contexts = contexts;
            _timeService = timeService;
            _destroyCandidates = contexts.server.GetGroup(ServerMatcher
                .AnyOf(ServerMatcher.Destroy));
        }

        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            // The list is reused across frames; clearing it in finally keeps entries from a pass
            // that threw out of the next frame.
            var buff = _destroyTargets;
            try
            {
                foreach (var entity in _destroyCandidates)
                {
                    if (DestroyByTimeout(entity, dt))
                    {
                        buff.Add(entity);
                    }
                }

                foreach (var target in buff)
                {
                    DestroyEntity(target);
                }
            }
            finally
            {
                buff.Clear();
            }
        }

        private static bool DestroyByTimeout(ServerEntity entity, float dt)
        {
            if (!entity.hasDestroy)
            {
                return false;
            }
            
            var delay = entity.destroy.delay;
            // For example, a delay of 0.1 with dt 0.016 leaves 0.084, which is written back; a
            // delay of 0 expires on the next Execute.
            delay -= dt;
            if (delay <= 0)
            {
                return true;
            }
            
            entity.DestroyAfter(delay);
            return false;
        }

        private void DestroyEntity(ServerEntity entity)
        {
            if (entity.hasEntityIdentity)
            {
                var clientEntities = _contexts.client.GetEntitiesWithParent(entity.entityIdentity.value);
                if (clientEntities != null
                    && clientEntities.Count > 0)
                {
                    foreach (var clientEntity in clientEntities)
                    {
                        if (!clientEntity.hasDestroy)
                        {
                            // Client entities already counting down keep their own delay.
                            clientEntity.AddDestroy(0);
                        }
                    }
                }
            }
            
            entity.Destroy();
        }
    }
}
