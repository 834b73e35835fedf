/*
 * Recomputes each frame which entities a boss is aiming at. It first clears TargetedByBoss from
 * every entity. Then, for each boss with an identity and targeting enabled, it walks the boss's
 * child entities found by parent id and flags the entity each child's aim target names. Because of
 * this order, an entity that stays targeted is unflagged and flagged again every frame. Reversing
 * the order would wipe the new targets.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting
{
    public class BossTargetingServerSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _bosses;
        private readonly IGroup<ServerEntity> _targetedByBoss;
        private readonly List<ServerEntity> _preallocatedList = new List<ServerEntity>();

        public BossTargetingServerSystem(Contexts contexts)
        {
            _contexts = contexts;
            _bosses = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.BigTurretBoss,
                ServerMatcher.EntityIdentity));
            _targetedByBoss = contexts.server.GetGroup(ServerMatcher.TargetedByBoss);
        }

        public void Execute()
        {
            ClearPreviousFrameTargets();
            AddThisFrameTargets();
        }

        private void AddThisFrameTargets()
        {
            foreach (ServerEntity boss in _bosses)
            {
                if (!boss.isBossTargetingEnabled)
                {
                    continue;
                }

                // Children are the entities whose parent is this boss's identity; only those with
                // an AimTarget contribute a target.
                var spawnPoints = _contexts.server.GetEntitiesWithParent(boss.entityIdentity.value);
                foreach (ServerEntity spawnPointEntity in spawnPoints)
                {
                    if (!spawnPointEntity.hasAimTarget)
                    {
                        continue;
                    }
                    
                    var targetId = spawnPointEntity.aimTarget.id;
                    ServerEntity targetEntity = _contexts.server.GetEntityWithEntityIdentity(targetId);
                    // Aim targets whose entity can no longer be found are ignored.
                    if (targetEntity != null)
                    {
                        targetEntity.isTargetedByBoss = true;
                    }
                }
            }
        }

        private void ClearPreviousFrameTargets()
        {
            // Walks a copy held in the buffer, because clearing the flag removes each entity from
            // the group being iterated.
            foreach (ServerEntity targetedByBossEntity in _targetedByBoss.IterateOver(_preallocatedList, clearBefore: true))
            {
                targetedByBossEntity.isTargetedByBoss = false;
            }
        }
    }
}
