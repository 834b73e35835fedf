/*
 * Handles a big turret boss's death on the server. Each frame it takes dead bosses that have a
 * meta reference and no death state yet, and marks them invisible and invulnerable. It then
 * rewards the killer's team once per boss entity by resetting beacons owned by that team's enemy
 * and adding win points. If the boss's meta entity has death-sequence settings, it attaches a
 * death state holding the current game time and the settings id. That state drops the entity from
 * the group and is what the client death system reads.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BossDeathServerSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _entities;
        private readonly IGroup<ServerEntity> _beacons;
        /// <summary>
        /// Buffer passed to IterateOver and cleared before each use, so the loop walks a list
        /// rather than the group that ProcessEntity changes by adding the death state.
        /// </summary>
        private readonly List<ServerEntity> _entitiesToIterate = new List<ServerEntity>();
        /// <summary>
        /// creationIndex of every boss already rewarded. Bosses without death-sequence settings
        /// never gain the death state and stay in the group, so this set keeps them from being
        /// rewarded every frame.
        /// </summary>
        private readonly HashSet<int> _rewardedBossIds = new HashSet<int>();

        public BossDeathServerSystem(Contexts contexts)
        {
            _contexts = contexts;
            _entities = contexts.server.GetGroup(ServerMatcher
                .AllOf(ServerMatcher.BigTurretBoss, ServerMatcher.MetaRef, ServerMatcher.Dead)
                .NoneOf(ServerMatcher.BossDeathStateServer));
            _beacons = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Beacon, ServerMatcher.BeaconState));
        }

        public void Execute()
        {
            if (!_contexts.server.hasGame || !_contexts.server.gameEntity.hasGameTime)
            {
                return;
            }

            // Returns early when no boss is newly dead, so the buffer is not refilled for nothing.
            if (_entities.count == 0)
            {
                return;
            }

            float currentTime = _contexts.server.gameEntity.gameTime.timeFromStart.value;

            foreach (ServerEntity entity in _entities.IterateOver(_entitiesToIterate, clearBefore: true))
            {
                ProcessEntity(entity, currentTime);
            }
        }

        private void ProcessEntity(ServerEntity entity, float currentTime)
        {
            entity.isInvisible = true;
            entity.isInvulnerable = true;
            // A dead boss must carry a killer id; otherwise this throws before any reward or death
            // state is applied.
            if (!entity.dead.killerId.TryGet(out CcgActorId killerId))
            {
                throw new Exception("Boss died without anybody killing it! How is that possible?!....");
            }

            // The reward is paid once, before the settings check, whether or not a death sequence
            // follows.
            if (!_rewardedBossIds.Add(entity.creationIndex))
            {
                return;
            }

            RewardForBossDeath(killerId);

            // The meta entity is reached through metaRef. Its sequence settings id is what the
            // client later uses to fetch the settings.
            MetaEntity metaEntity = _contexts.meta.GetEntityWithMetaId(entity.metaRef.value);
            if (!metaEntity.hasBossDeathSequenceSettings)
            {
                return;
            }

            // GetOrAdd attaches the replicated state, and its fields are then filled from server
            // game time and the meta settings id.
            var sequenceState = EntityUtils.GetOrAdd<BossDeathStateServerComponent>(entity, null);
            sequenceState.timeOfDeath.value = currentTime;
            sequenceState.settingsId.value = metaEntity.bossDeathSequenceSettings.id;
        }

        private void RewardForBossDeath(CcgActorId killedId)
        {
            // killedTeam holds the team of the actor found by killerId, that is, the killing
            // actor's team, which receives the points.
            Team killedTeam = _contexts.server.GetEntityWithActor(killedId).team.value;
            ResetBeaconsForTeam(killedTeam.GetEnemyTeam());
            _contexts.AddBeaconRushWinPoints(killedTeam, GetBossMeta().bigTurretBoss.scoreForKill.value);
        }

        private void ResetBeaconsForTeam(Team team)
        {
            foreach (ServerEntity beacon in _beacons)
            {
                if (beacon.beaconState.owner.Equals(Maybe<Team>.Some(team)))
                {
                    // Replacing the state with 0 and two None values clears the owner. Beacons
                    // owned by other teams or by no team are left as they are.
                    beacon.ReplaceBeaconState(0, Maybe<Team>.None, Maybe<Team>.None);
                }
            }
        }

        private MetaEntity GetBossMeta()
        {
            // The first meta entity flagged BigTurretBoss, or null when there is none.
            return _contexts.meta.GetGroup(MetaMatcher.BigTurretBoss).AsEnumerable().FirstOrDefault();
        }
    }
}
