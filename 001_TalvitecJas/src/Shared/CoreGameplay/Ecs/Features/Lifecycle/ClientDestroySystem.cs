/*
 * Destroys client entities whose Destroy delay has run out or whose DistanceLifecycle reports its
 * maximum distance reached. Each frame it counts every pending Destroy delay down by the system
 * delta time. It collects the entities that are due into a reused list and only then destroys
 * them, so the group being enumerated is not changed mid-loop. Destroying an entity flags its
 * direct children with a zero-delay Destroy, which makes them due on the next Execute, so a
 * hierarchy is torn down one level per frame.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    public class ClientDestroySystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IViewService _viewService;
        private readonly IAiBehaviourFactory _aiBehaviourFactory;

        private readonly IGroup<ClientEntity> _destroyCandidates;
        /// <summary>
        /// Scratch list reused across frames to avoid allocating; it is always emptied in the
        /// finally block.
        /// </summary>
        private readonly List<ClientEntity> _destroyTargets = new();

        public ClientDestroySystem(Contexts contexts, IViewService viewService, IAiBehaviourFactory aiBehaviourFactory)
        {
            _contexts = contexts;
            _viewService = viewService;
            _aiBehaviourFactory = aiBehaviourFactory;
            _destroyCandidates = _contexts.client.GetGroup(ClientMatcher.AnyOf(
                ClientMatcher.Destroy,
                ClientMatcher.DistanceLifecycle
            ));
        }

        public void Execute()
        {
            if (_destroyCandidates.count == 0)
                return;
            
            float dt = _contexts.client.systemTime.Delta;

            List<ClientEntity> destroyTargets = _destroyTargets;
            try
            {
                foreach (ClientEntity entity in _destroyCandidates)
                {
                    // Short-circuit: the distance check runs only when the timeout did not fire,
                    // so an entity is added once even if both conditions hold.
                    if (DestroyByTimeout(entity, dt) || DestroyByDistance(entity))
                        destroyTargets.Add(entity);
                }

                foreach (ClientEntity entity in destroyTargets)
                    DestroyEntity(entity);
            }
            finally
            {
                // Clearing in finally keeps stale entities out of the list even if a destroy call
                // throws.
                destroyTargets.Clear();
            }
        }

        private static bool DestroyByTimeout(ClientEntity entity, float dt)
        {
            if (!entity.hasDestroy)
                return false;

            // Example: a delay of 0.05 with dt 0.016 leaves 0.034, which is written back through
            // DestroyAfter for the next frame; a delay of 0 is due on the first Execute that sees
            // it.
            float remainDelay = entity.destroy.delay;
            remainDelay -= dt;

            if (remainDelay <= 0f)
                return true;

            entity.DestroyAfter(remainDelay);
            return false;
        }

        private static bool DestroyByDistance(ClientEntity entity)
        {
            return entity.hasDistanceLifecycle &&
                   entity.distanceLifecycle.IsMaxDistanceReached();
        }

        private void DestroyEntity(ClientEntity entity)
        {
            // Add flag to all child entities
            if (entity.hasEntityIdentity)
            {
                var children = _contexts.client.GetEntitiesWithParent(entity.entityIdentity.value);

                if (children != null && children.Count > 0)
                {
                    foreach (ClientEntity child in children)
                    {
                        // Children that already carry a Destroy keep their own remaining delay
                        // rather than being reset to zero.
                        if (!child.hasDestroy)
                            child.AddDestroy(0f);
                    }
                }
            }
                
            // Views are removed through ClientKillSystem before the entity itself is destroyed.
            ClientKillSystem.RemoveViews(_contexts, _viewService, _aiBehaviourFactory, entity);
            entity.Destroy();
        }
    }
}
