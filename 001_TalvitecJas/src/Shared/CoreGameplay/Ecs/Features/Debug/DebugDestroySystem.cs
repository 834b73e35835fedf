/*
 * Each frame, subtracts the elapsed frame time from every debug entity's Destroy delay and
 * destroys the entities whose time has run out. Expired entities are collected in a first pass and
 * destroyed in a second, so destruction stays out of the group's own enumeration. The reused
 * target list is cleared in finally, so an exception cannot leave stale entries for the next
 * frame.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug
{
    /// <summary>
    /// Destroy debug entities by timeout.
    /// </summary>
    public class DebugDestroySystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<DebugEntity> _destroyCandidates;
        private readonly List<DebugEntity> _destroyTargets = new List<DebugEntity>();

        public DebugDestroySystem(Contexts contexts, ITimeService timeService)
        {
            var context = contexts.debug;
            _timeService = timeService;
            _destroyCandidates = context.GetGroup(DebugMatcher.Destroy);
        }
        
        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            var destroyTargets = _destroyTargets;
            try
            {
                foreach (var entity in _destroyCandidates)
                {
                    if (DestroyByTimeout(entity, dt))
                    {
                        destroyTargets.Add(entity);
                    }
                }
                
                foreach (var entity in destroyTargets)
                {
                    DestroyEntity(entity);
                }
            }
            finally
            {
                destroyTargets.Clear();
            }
        }

        /// <summary>
        /// The remaining delay is written back through DestroyAfter, and the entity expires once
        /// the delay reaches zero or below. Example: a delay of 0.5 with dt 0.2 leaves 0.3, the
        /// next frames leave 0.1 and then -0.1, and at -0.1 the entity is destroyed.
        /// </summary>
        private static bool DestroyByTimeout(DebugEntity entity, float dt)
        {
            if (!entity.hasDestroy) return false;

            var destroyAfter = entity.destroy.delay;
            destroyAfter -= dt;
            if (destroyAfter <= 0f)
            {
                return true;
            }

            entity.DestroyAfter(destroyAfter);
            return false;
        }

        private static void DestroyEntity(DebugEntity entity)
        {
            entity.Destroy();
        }
    }
}
