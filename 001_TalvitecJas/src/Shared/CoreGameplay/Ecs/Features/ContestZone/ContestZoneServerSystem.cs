/*
 * Runs the timed contest-zone event on the server every frame. It moves the unique zone state
 * through Disabled, Activating, Contest and Ending, each phase lasting a time from the meta
 * settings measured from the recorded switch time against the game's time from start, until the
 * event has run the configured number of times. When a contest ends with a winner, the losing
 * team's next blocked area first gets warning animations and a replicated marker entity. When the
 * Ending phase runs out, that area is blocked through animations, death zones, disabled beacons
 * and replaced team spawn points. Phase, score and counters live on the zone entity's components;
 * the system only caches groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Entitas;
    using Jas.Shared;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
    using Talvitec.Jas.Shared.Logging;
    using UnityEngine;

    public class ContestZoneServerSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ContestZoneServerSystem>();

        private readonly Contexts _contexts;
        private readonly IEntityIdentityFactory _entityIdentityFactory;

        /// <summary>
        /// Beacons that still have a BeaconState. DisableBeacons removes that component, which
        /// drops a beacon from this group.
        /// </summary>
        private readonly IGroup<ServerEntity> _beaconGroup;
        /// <summary>
        /// All spawn points, used both to drop a team's base spawns and to remove the spawns bound
        /// to a beacon.
        /// </summary>
        private readonly IGroup<ServerEntity> _spawnPointsGroup;

        public ContestZoneServerSystem(Contexts contexts, IEntityIdentityFactory entityIdentityFactory)
        {
            _contexts = contexts;
            _entityIdentityFactory = entityIdentityFactory;

            _beaconGroup = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.BeaconState, ServerMatcher.Beacon));
            _spawnPointsGroup = contexts.server.GetGroup(ServerMatcher.SpawnPoint);
        }

        public void Execute()
        {
            // Nothing happens until the zone state, the game entity and its game time all exist.
            if (!_contexts.server.hasContestZoneState || !_contexts.server.hasGame || !_contexts.server.gameEntity.hasGameTime)
            {
                return;
            }

            var zoneEntity = _contexts.server.contestZoneStateEntity;
            var state = _contexts.server.contestZoneState;
            var settings = _contexts.meta.contestZoneSettings.Data;

            // eventCount only grows when an event finishes and the zone returns to Disabled, so
            // with repeatCount 3 the zone runs three full cycles and then stays Disabled.
            if (state.eventCount.value >= settings.repeatCount)
            {
                return;
            }

            var currentTime = _contexts.server.gameEntity.gameTime.timeFromStart.value;
            // Each case compares the time since the last switch with that phase's duration using a
            // strict less-than. E.g. a switch at 100 with startTime 30 moves on at the first frame
            // where currentTime exceeds 130. At most one transition happens per frame.
            switch (state.State)
            {
                case ContestZoneStateComponent.ZoneState.Disabled:
                    if (state.stateSwitchTime.value + settings.startTime < currentTime)
                    {
                        SwitchToActivateState(zoneEntity, settings, currentTime);
                    }

                    break;

                case ContestZoneStateComponent.ZoneState.Activating:
                    if (state.stateSwitchTime.value + settings.activateTime < currentTime)
                    {
                        SwitchToContestState(state, currentTime);
                    }

                    break;

                case ContestZoneStateComponent.ZoneState.Contest:
                    if (state.stateSwitchTime.value + settings.contestTime < currentTime)
                    {
                        SwitchToEndingState(zoneEntity, settings, currentTime);
                    }

                    break;

                case ContestZoneStateComponent.ZoneState.Ending:
                    if (state.stateSwitchTime.value + settings.endingTime < currentTime)
                    {
                        EndContestState(zoneEntity, settings, currentTime);
                    }

                    break;
                default:
                    // Any stored phase value outside the four ZoneState members throws here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Closes the contest phase. If the score has a winner, the losing team's next blocked area
        /// is announced with warning animations and a marker entity; the area itself is blocked
        /// later in EndContestState, which reads the winner from the score again.
        /// </summary>
        private void SwitchToEndingState(ServerEntity zoneEntity, ContestZoneSettings settings, float currentTime)
        {
            var zoneState = zoneEntity.contestZoneState;
            Log.Info($"ZOC {zoneState.eventCount.value} contest finished");
            zoneState.stateSwitchTime.value = currentTime;
            zoneState.State = ContestZoneStateComponent.ZoneState.Ending;

            var winningTeam = zoneEntity.contestZoneScore.GetWinningTeam();

            if (winningTeam != Team.None)
            {
                PrepareBlockMapArea(GetBlockedAreaMap(settings, winningTeam, zoneState), settings, currentTime);
            }
        }

        /// <summary>
        /// Picks the area taken from the losing team: a Team A win uses blockedAreasTeamB at index
        /// teamBBlockedAreaCount, any other winner uses blockedAreasTeamA at teamABlockedAreaCount.
        /// After one Team A win, the next Team A win uses blockedAreasTeamB[1]. Indexing past the
        /// end of the list throws.
        /// </summary>
        private static ContestZoneSettings.BlockedAreaMap GetBlockedAreaMap(
            ContestZoneSettings settings,
            Team winningTeam,
            ContestZoneStateComponent state)
        {
            return winningTeam == Team.A
                ? settings.blockedAreasTeamB[state.teamBBlockedAreaCount.value]
                : settings.blockedAreasTeamA[state.teamABlockedAreaCount.value];
        }

        /// <summary>
        /// Finishes an event: plays the deactivation animation on the zone's activation object,
        /// applies the reward, then returns to Disabled with a new switch time and increments
        /// eventCount for the repeat limit in Execute.
        /// </summary>
        private void EndContestState(ServerEntity zoneEntity, ContestZoneSettings settings, float currentTime)
        {
            var zoneState = zoneEntity.contestZoneState;
            Log.Info($"ZOC {zoneState.eventCount.value} end");

            var winningTeam = zoneEntity.contestZoneScore.GetWinningTeam();

            PlayAnimation(settings.activateObjectId, settings.deactivateAnimation, currentTime);
            IssueReward(zoneEntity, settings, winningTeam, currentTime);

            zoneState.stateSwitchTime.value = currentTime;
            zoneState.State = ContestZoneStateComponent.ZoneState.Disabled;
            zoneState.eventCount.value++;
        }

        /// <summary>
        /// Blocks the chosen area for the enemy of the winner, then advances that enemy's area
        /// index. Because the index moves only after BlockMapArea, GetBlockedAreaMap returns the
        /// same entry that SwitchToEndingState announced. A result of Team.None only logs.
        /// </summary>
        private void IssueReward(ServerEntity zoneEntity, ContestZoneSettings settings, Team winningTeam, float currentTime)
        {
            Log.Info($"ZOC won by {winningTeam}");
            if (winningTeam == Team.None)
            {
                return;
            }

            var zoneState = zoneEntity.contestZoneState;
            BlockMapArea(
                winningTeam.GetEnemyTeam(),
                GetBlockedAreaMap(settings, winningTeam, zoneState),
                settings,
                currentTime);

            if (winningTeam == Team.A)
            {
                zoneState.teamBBlockedAreaCount.value++;
            }
            else
            {
                zoneState.teamABlockedAreaCount.value++;
            }
        }

        private void PrepareBlockMapArea(
            ContestZoneSettings.BlockedAreaMap blockedAreaMap,
            ContestZoneSettings settings,
            float currentTime)
        {
            foreach (var objectId in blockedAreaMap.animatableObjectIds)
            {
                PlayAnimation(objectId, settings.warningAnimation, currentTime);
            }

            CreateBlockedAreaEntity(blockedAreaMap);
        }

        /// <summary>
        /// Creates a marker entity with a new identity, the area id and the area position, all
        /// replicated publicly so clients learn of the area before it is blocked.
        /// </summary>
        private void CreateBlockedAreaEntity(ContestZoneSettings.BlockedAreaMap blockedAreaMap)
        {
            var blockedAreaEntity = _contexts.server.CreateEntity();
            blockedAreaEntity.AddEntityIdentity(_entityIdentityFactory.Next());
            var blockedMapAreaDisplayComponent = blockedAreaEntity.GetOrAdd<BlockedMapAreaComponent>();
            blockedMapAreaDisplayComponent.id.value = blockedAreaMap.areaId;
            blockedAreaEntity.AddPosition(blockedAreaMap.position);
            blockedAreaEntity.AddReplication<EntityIdentityComponent>(ReplicationKind.Public);
            blockedAreaEntity.AddReplication<BlockedMapAreaComponent>(ReplicationKind.Public);
            blockedAreaEntity.AddReplication<PositionComponent>(ReplicationKind.Public);
        }

        /// <summary>
        /// team is the team losing the area; its base spawn points are replaced by the area's
        /// listed points.
        /// </summary>
        private void BlockMapArea(
            Team team,
            ContestZoneSettings.BlockedAreaMap blockedAreaMap,
            ContestZoneSettings settings,
            float currentTime)
        {
            foreach (var objectId in blockedAreaMap.animatableObjectIds)
            {
                PlayAnimation(objectId, settings.blockedMapAreaAnimation, currentTime);
            }

            foreach (var deathZoneId in blockedAreaMap.deathZoneIds)
            {
                ActivateDeathZone(deathZoneId);
            }

            DisableBeacons(blockedAreaMap.beacons);
            MoveSpawnPoints(team, blockedAreaMap.spawnPoints);
        }

        /// <summary>
        /// Old points are removed before the new ones are added, so the new team points cannot be
        /// caught by the removal filter.
        /// </summary>
        private void MoveSpawnPoints(Team team, List<ContestZoneSettings.BlockedAreaMap.SpawnPointDescription> spawnPoints)
        {
            RemoveOldSpawnPoints(team);
            AddNewSpawnPoints(team, spawnPoints);
        }

        private void AddNewSpawnPoints(Team team, List<ContestZoneSettings.BlockedAreaMap.SpawnPointDescription> spawnPoints)
        {
            foreach (var spawnPoint in spawnPoints)
            {
                SpawnPointInitSystem.CreateSpawnPoint(
                    _contexts.server,
                    _entityIdentityFactory,
                    spawnPoint.pos,
                    spawnPoint.dir,
                    0,
                    Talvitec.Meta.Engine.Core.Commons.Maybe<MetaId>.None,
                    Talvitec.Meta.Engine.Core.Commons.Maybe<Team>.Some(team)
                    );
            }
        }

        private void RemoveOldSpawnPoints(Team team)
        {
            // Matches are copied into a list before destroying, since destroying entities changes
            // the group being enumerated.
            var spawnPointsToRemove = _spawnPointsGroup.AsEnumerable() 
                .Where(it => it.spawnPoint.IsTeamBase && it.hasTeam && it.team.value == team).ToList();
            foreach (var serverEntity in spawnPointsToRemove)
            {
                serverEntity.Destroy();
            }
        }

        /// <summary>
        /// Resolves a configured death-zone id to the meta entity that defines it, then to the
        /// server entity whose meta reference is that meta id, and flags it active. A missing meta
        /// or server entity throws rather than being skipped.
        /// </summary>
        private void ActivateDeathZone(string deathZoneId)
        {
            var deathZoneEntity = _contexts.meta.GetEntitiesWithDeathZone(deathZoneId).FirstOrDefault();
            if (deathZoneEntity == null)
            {
                throw new Exception("Failed to find deathzone " + deathZoneId);
            }

            var serverEntity = _contexts.server.GetEntitiesWithMetaRef(deathZoneEntity.metaId.value).FirstOrDefault();
            if (serverEntity == null)
            {
                throw new Exception("Failed to find server entity for deathzone " + deathZoneId);
            }

            serverEntity.isActiveDeathZone = true;
        }

        private void SwitchToContestState(ContestZoneStateComponent state, float currentTime)
        {
            Log.Info($"ZOC {state.eventCount.value}: contest stage");
            state.stateSwitchTime.value = currentTime;
            state.State = ContestZoneStateComponent.ZoneState.Contest;
        }

        /// <summary>
        /// Starts an event: resets the score so the contest counts only from this point, and starts
        /// the activation animation.
        /// </summary>
        private void SwitchToActivateState(ServerEntity entity, ContestZoneSettings settings, float currentTime)
        {
            var state = entity.contestZoneState;
            Log.Info($"ZOC {state.eventCount.value}: activating stage");
            state.stateSwitchTime.value = currentTime;
            state.State = ContestZoneStateComponent.ZoneState.Activating;
            entity.contestZoneScore.ResetScore();
            PlayAnimation(settings.activateObjectId, settings.activateAnimation, currentTime);
        }

        /// <summary>
        /// Finds the server entity with this animatable object id and sets its animator state,
        /// stamped with the current time. An unknown id logs an error and the animation is skipped.
        /// </summary>
        private void PlayAnimation(string animatableObjectId, int animationHash, float currentTime)
        {
            var entity = _contexts.server.GetEntitiesWithAnimatableObject(animatableObjectId).FirstOrDefault();
            if (entity == null)
            {
                Log.Error("Failed to find entity for AnimatableObjectCommand with ObjectId " + animatableObjectId);
                return;
            }

            entity.animatorStateViewController.SetNewState(animationHash, currentTime);
        }

        /// <summary>
        /// Beacons are matched by their name component against the configured names, so every
        /// beacon in the group needs a name. The group is copied to a list first because removing
        /// BeaconState takes the beacon out of it. Each disabled beacon also loses its spawn
        /// points.
        /// </summary>
        private void DisableBeacons(ICollection<string> beaconNames)
        {
            foreach (var beaconEntity in _beaconGroup.AsEnumerable().ToList())
            {
                if (!beaconNames.Contains(beaconEntity.name.name))
                {
                    continue;
                }

                beaconEntity.RemoveBeaconState();
                DisableSpawnPointsForBeacon(beaconEntity.beacon.id);
            }
        }

        /// <summary>
        /// Destroys the spawn points whose spawnPoint value equals the beacon id, copying the
        /// matches to a list first so the group is not changed while it is iterated.
        /// </summary>
        private void DisableSpawnPointsForBeacon(uint beaconID)
        {
            var spawnPointsToRemove = _spawnPointsGroup.AsEnumerable()
                .Where(it => it.spawnPoint.value == beaconID).ToList();
            foreach (var serverEntity in spawnPointsToRemove)
            {
                serverEntity.Destroy();
            }
        }
    }
}
