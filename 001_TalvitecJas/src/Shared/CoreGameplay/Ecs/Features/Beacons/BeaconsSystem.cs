/*
 * Server-side beacon capture simulation. On the first Execute calls that find meta beacons, it
 * creates one replicated server entity per beacon. After that, once game time exists, it
 * accumulates frame time and runs one update each time the tick duration has elapsed. An update
 * first walks every beacon: it counts living characters inside the beacon's cylinder per team,
 * tags them with InvaderComponent, and moves the beacon's points toward team A (positive) or team
 * B (negative). It then walks the beacons again to award win points to each owning team. Points
 * stay within plus or minus capacity, and reaching a bound gives ownership.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    public class BeaconsSystem : IExecuteSystem
    {
        /// <summary>
        /// Sign convention for beacon points: team A pushes them up toward +capacity and team B
        /// pushes them down toward -capacity.
        /// </summary>
        private const float    TeamADirection           = 1;
        private const float    TeamBDirection           = -1;

        private readonly Contexts                 _contexts;
        private readonly ITimeService             _timeService;
        private readonly IEntityIdentityFactory   _identityFactory;
        private readonly float                    _tickDuration;
        private readonly IGroup<ServerEntity>     _beacons;
        private readonly IGroup<ServerEntity>     _actorsWithCharacters;
        private readonly IGroup<ServerEntity>     _invaders;
        /// <summary>
        /// Actors already counted on a beacon this tick; an actor standing in overlapping beacons
        /// counts only for the first one in group order.
        /// </summary>
        private readonly HashSet<CcgActorId>      _alreadyOnBeacon                   = new();
        /// <summary>
        /// Owned-beacon counts indexed by Team.Id, so the ids of Team.A and Team.B must be 0 or 1
        /// to fit this array of two.
        /// </summary>
        private readonly int[]                    _teamBeacons                       = new int[2];
        
        /// <summary>
        /// Cached by GetSettings on its first non-null lookup.
        /// </summary>
        private          BeaconRushGameSettingsComponent _settings;
        private          bool          _initialized;
        /// <summary>
        /// Time accumulated since the last beacon update, in seconds.
        /// </summary>
        private          float         _tick;

        public BeaconsSystem(
            Contexts contexts,
            ITimeService timeService,
            IEntityIdentityFactory identityFactory,
            float tickDuration)
        {
            _contexts        = contexts;
            _timeService     = timeService;
            _identityFactory = identityFactory;
            _tickDuration    = tickDuration;
            
            ServerContext serverContext = _contexts.server;
            
            _beacons              = serverContext.GetGroup(ServerMatcher.AllOf(ServerMatcher.Beacon, ServerMatcher.BeaconState));
            _actorsWithCharacters = serverContext.GetGroup(ServerMatcher.SpawnedCharacter);
            _invaders             = serverContext.GetGroup(ServerMatcher.AllOf(ServerMatcher.Invader, ServerMatcher.OwnerId));
        }

        public void Execute()
        {
            // This runs every frame until it has created at least one beacon, so beacons appear as
            // soon as meta data exists.
            Initialize();

            // No time is accumulated before game time exists, so the first tick only starts
            // counting afterwards.
            if (!_contexts.server.gameEntity.hasGameTime)
            {
                return;
            }

            Update();
        }

        private void Update()
        {
            _tick += _timeService.TimeSinceLastFrameSeconds;

            // With a 0.5 s tick and 0.2 s frames, the third frame reaches 0.6 and updates with dt
            // 0.6. The whole accumulated value is passed as dt, so overshooting the tick length
            // loses no time.
            if (_tick >= _tickDuration)
            {
                UpdateBeacons(_tick);

                _tick = 0f;
            }
        }

        private void UpdateBeacons(float dt)
        {
            Contexts contexts = _contexts;
            MetaContext metaContext = contexts.meta;
            ServerContext serverContext = contexts.server;

            // Per-tick scratch state is reset before the first pass.
            _alreadyOnBeacon.Clear();

            _teamBeacons[Team.A.Id] = 0;
            _teamBeacons[Team.B.Id] = 0;

            // First pass: invasion updates can change ownership, so owned beacons are counted only
            // after each beacon's own update.
            foreach (ServerEntity beacon in _beacons)
            {
                // Each server beacon must have a meta beacon with the same id, otherwise the
                // property access throws.
                MetaEntity metaBeacon = metaContext.GetEntityWithBeacon(beacon.beacon.id);

                BeaconDescriptionComponent beaconDescription = metaBeacon.beaconDescription;
                Vector3 beaconPosition = metaBeacon.position.value;

                UpdateBeaconInvasion(serverContext, beacon, beaconPosition, beaconDescription, dt);

                if (beacon.hasBeaconState && beacon.beaconState.owner.TryGet(out Team team))
                {
                    _teamBeacons[team.Id]++;
                }
            }

            // The second pass runs after all counts are final, so every owned beacon uses its
            // team's full count for this tick.
            foreach (ServerEntity beacon in _beacons)
            {
                BeaconDescriptionComponent beaconDescription = metaContext.GetEntityWithBeacon(beacon.beacon.id).beaconDescription;

                UpdateBeaconRushWinPoints(beacon, beaconDescription, _teamBeacons, dt);
            }
        }

        private void UpdateBeaconRushWinPoints(ServerEntity           beacon,
                                               BeaconDescriptionComponent beaconDescription,
                                               int[]                  teamBeacons,
                                               float                  dt)
        {
            if (!beacon.hasBeaconState)
            {
                return;
            }

            // Unowned beacons award no points.
            if (!beacon.beaconState.owner.TryGet(out Team team))
            {
                return;
            }

            BeaconRushGameSettingsComponent settings = GetSettings();

            // Without game mode settings, no win points are given.
            if (settings == null)
            {
                return;
            }

            int teamBeaconsNumber = teamBeacons[team.Id];

            // The coefficient lookup uses the owned count minus one as its index and falls back to
            // 1 when nothing is found; a team owning two beacons reads index 1.
            float capturesCoefficient = settings.winPointsCoefficient
                                            .GetByIndexOrLastOptional(teamBeaconsNumber - 1)
                                            .GetOrElse(1);

            // Each owned beacon awards points separately. With teamPoints 2, dt 0.5 and
            // coefficient 1.5, every beacon adds 1.5, so a team holding two beacons adds 3 per
            // tick.
            float pointsAmount = (float) (beaconDescription.teamPoints * dt) * capturesCoefficient;
            BeaconsUtils.AddBeaconRushWinPoints(_contexts, team, pointsAmount, settings);
        }

        /// <summary>
        /// Counts the living characters of each team inside this beacon, keeps their invader
        /// markers in step with the beacon, and then applies the counts to the beacon state.
        /// </summary>
        private void UpdateBeaconInvasion(ServerContext         server,
                                          ServerEntity          beacon,
                                          Vector3               beaconPosition,
                                          BeaconDescriptionComponent beaconDescription,
                                          float                 dt)
        {
            var teamAInvaders = 0;
            var teamBInvaders = 0;

            foreach (ServerEntity actor in _actorsWithCharacters)
            {
                CcgActorId ownerId = actor.actor.ActorId;
                if (_alreadyOnBeacon.Contains(ownerId))
                {
                    continue;
                }

                if (!actor.hasTeam || !actor.hasSpawnedCharacter)
                {
                    continue;
                }

                // The spawned character is looked up by identity and assumed to exist; wasInBeacon
                // tells whether its current marker points at this beacon.
                ServerEntity entity = server.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
                bool         wasInBeacon =
                    entity.hasInvader && beacon.beacon.id == entity.invader.beaconId.value;

                // Dead characters are not counted, and their marker is left as it is.
                if (entity.hasDead)
                {
                    continue;
                }

                var characterPosition = entity.position.value;
                if (!IsInBeacon(beaconPosition, characterPosition, 
                        beaconDescription.sqrRadius, beaconDescription.height))
                {
                    // Leaving removes the marker only when it refers to this beacon, so a marker
                    // set by another beacon this tick is kept.
                    if (wasInBeacon)
                    {
                        entity.RemoveInvader();
                    }

                    continue;
                }

                // Every team other than A is counted on B's side.
                if (actor.team.value == Team.A)
                {
                    teamAInvaders++;
                }
                else
                {
                    teamBInvaders++;
                }

                // GetOrAdd reuses an existing marker, so a character that moves between beacons is
                // re-pointed rather than given a second marker.
                var invader = entity.GetOrAdd<InvaderComponent>();
                invader.beaconId.value = beacon.beacon.id;

                _alreadyOnBeacon.Add(ownerId);
            }

            UpdateBeaconInvasion(beacon, beaconDescription, teamAInvaders, teamBInvaders, dt);
        }

        private void UpdateBeaconInvasion(ServerEntity    beacon, 
                                          BeaconDescriptionComponent beaconDescription, 
                                          int             teamAInvaders, 
                                          int             teamBInvaders, 
                                          float           dt)
        {
            // With nobody inside, the points drift instead of being pushed by invaders.
            if (teamAInvaders == 0 && teamBInvaders == 0)
            {
                ReverseBeacon(beacon, beaconDescription, dt);
                return;
            }

            InvadeBeacon(beacon, beaconDescription, teamAInvaders, teamBInvaders, dt);
        }

        /// <summary>
        /// Drifts the points at pointsReverse per second. An owned beacon is pushed further in the
        /// direction of its current sign, back toward its full side, while an unowned one moves
        /// toward zero.
        /// </summary>
        private static void ReverseBeacon(ServerEntity beacon, BeaconDescriptionComponent beaconDescription, float dt)
        {
            var previousStatePoints = beacon.beaconState.points;
            float sign = Mathf.Sign(previousStatePoints);
            // Below 0.01 in magnitude the state is left entirely unchanged, including any recorded
            // invader.
            if (Mathf.Abs(beacon.beaconState.points) < 0.01f)
            {
                return;
            }

            Maybe<Team> owner = beacon.beaconState.owner;

            float multiplier = owner.TryGet(out _) ? sign : -sign;
            var pointsChange = (float) (beaconDescription.pointsReverse * multiplier * dt);
            // For an unowned beacon at 3 with pointsReverse 2 and dt 1, the multiplier is -1 and
            // the points become 1; the next tick would reach -1.
            var newStatePoints = Mathf.Clamp(previousStatePoints + pointsChange, -beaconDescription.pointsCapacity, beaconDescription.pointsCapacity);
            
            // Crossing zero resets the beacon to 0 with no owner and no invader, so in the example
            // above -1 becomes 0.
            if (Mathf.Sign(newStatePoints) * sign < 0)
            {
                beacon.ReplaceBeaconState(0, Maybe<Team>.None, Maybe<Team>.None);
            }
            else
            {
                // Otherwise the points change, the owner stays, and the invader is cleared.
                beacon.ReplaceBeaconState(newStatePoints, owner, Maybe<Team>.None);
            }
        }

        private void InvadeBeacon(ServerEntity beacon, 
                                  BeaconDescriptionComponent beaconDescription,
                                  int teamAInvaders, 
                                  int teamBInvaders, 
                                  float dt)
        {
            var beaconId = beacon.beacon.id;

            BeaconStateComponent beaconState = beacon.beaconState;
            var previousStatePoints = beaconState.points;
            // With pointsPerInvader 10, two A invaders, one B invader and dt 0.5, A adds 10 and B
            // subtracts 5, giving a net +5.
            var pointsTeamA = (float) (beaconDescription.pointsPerInvader * teamAInvaders * TeamADirection * dt);
            var pointsTeamB = (float) (beaconDescription.pointsPerInvader * teamBInvaders * TeamBDirection * dt);
            float newStatePoints = previousStatePoints + pointsTeamA + pointsTeamB;
            Maybe<Team> invader = GetInvaderTeam(beacon, teamAInvaders, teamBInvaders);

            // Reaching -capacity clamps the points there, makes B the owner and clears the
            // invader; the capture statistic is counted only when the owner actually changes.
            if (newStatePoints <= -beaconDescription.pointsCapacity)
            {
                if (!beaconState.owner.Is(Team.B))
                {
                    IncrementStatisticForInvadersOfBeacon<BeaconCapturedStatisticComponent>(beaconId);
                }

                beacon.ReplaceBeaconState(-beaconDescription.pointsCapacity, Maybe.Some(Team.B), Maybe<Team>.None);
                return;
            }

            // Mirror case for team A at +capacity.
            if (newStatePoints >= beaconDescription.pointsCapacity)
            {
                if (!beaconState.owner.Is(Team.A))
                {
                    IncrementStatisticForInvadersOfBeacon<BeaconCapturedStatisticComponent>(beaconId);
                }

                beacon.ReplaceBeaconState(beaconDescription.pointsCapacity, Maybe.Some(Team.A), Maybe<Team>.None);
                return;
            }

            // A strict sign change clears ownership and counts the neutralization statistic;
            // landing exactly on 0 keeps the owner.
            if (previousStatePoints * newStatePoints < 0)
            {
                beacon.ReplaceBeaconState(newStatePoints, Maybe<Team>.None, invader);
                IncrementStatisticForInvadersOfBeacon<BeaconNeutralizedStatisticComponent>(beaconId);
            }
            else
            {
                beacon.ReplaceBeaconState(newStatePoints, beaconState.owner, invader);
            }
        }

        /// <summary>
        /// Increments a character statistic on the owning actor of every invader marked with this
        /// beacon, including markers set during this tick's counting. The owning actor is assumed
        /// to exist.
        /// </summary>
        private void IncrementStatisticForInvadersOfBeacon<TComponent>(uint beaconId)
            where TComponent : BaseCharacterStatisticComponent<TComponent>
        {
            foreach (ServerEntity invader in _invaders)
            {
                if (invader.invader.beaconId.value != beaconId)
                {
                    continue;
                }

                ServerEntity owner = _contexts.server.GetEntityWithActor(invader.ownerId.Value);
                owner.GetOrAdd<TComponent>().Increment(owner);
            }
        }

        /// <summary>
        /// One side alone gives that team, and an equal split keeps the previously recorded
        /// invader. Any other mix yields Some(Team.None) rather than None. The 0-0 case never
        /// reaches here because the caller handles it first.
        /// </summary>
        private Maybe<Team> GetInvaderTeam(ServerEntity entity, int teamAInvaders, int teamBInvaders)
        {
            if (teamAInvaders > 0 && teamBInvaders == 0)
            {
                return Maybe.Some(Team.A);
            }

            if (teamBInvaders > 0 && teamAInvaders == 0)
            {
                return Maybe.Some(Team.B);
            }

            if (teamAInvaders == teamBInvaders)
            {
                return entity.beaconState.invader;
            }

            return Maybe.Some(Team.None);
        }

        /// <summary>
        /// Vertical cylinder test: the character must be between the beacon's base and base plus
        /// height, both inclusive, and within the radius horizontally. With sqrRadius 9, an offset
        /// of (2, 2) gives 8 and is inside.
        /// </summary>
        private static bool IsInBeacon(Vector3 beaconPosition, Vector3 characterPosition, 
                                       float beaconSqrRadius, float beaconHeight)
        {
            if (characterPosition.y < beaconPosition.y)
            {
                return false;
            }

            if (characterPosition.y > beaconPosition.y + beaconHeight)
            {
                return false;
            }

            var diff = new Vector2(beaconPosition.x, beaconPosition.z) - new Vector2(characterPosition.x, characterPosition.z);
            return diff.sqrMagnitude <= beaconSqrRadius;
        }

        /// <summary>
        /// Creates one replicated server entity per meta beacon, owned by the system actor and
        /// given a fresh identity. If no meta beacons exist yet, it stays uninitialized and retries
        /// on the next Execute; once it has created any, it never runs again.
        /// </summary>
        private void Initialize()
        {
            if (_initialized)
            {
                return;
            }

            MetaContext metaContext = _contexts.meta;
            ServerContext serverContext = _contexts.server;

            IGroup<MetaEntity> beaconGroup = metaContext.GetGroup(MetaMatcher.Beacon);
            var processedBeacons = 0;

            foreach (var beacon in beaconGroup)
            {
                ServerEntity beaconEntity = serverContext.CreateEntity();

                beaconEntity.AddOwnerId(CcgActorId.System);
                beaconEntity.AddEntityIdentity(_identityFactory.Next());
                beaconEntity.AddReplication();

                beaconEntity.AddBeacon(beacon.beacon.id);
                beaconEntity.AddName(beacon.name.name);

                BeaconDescriptionComponent beaconDescription = beacon.beaconDescription;
                Maybe<Team> beaconTeam = beaconDescription.initialTeam == Team.None 
                                             ? Maybe<Team>.None 
                                             : Maybe.Some(beaconDescription.initialTeam);
                
                // Initial points match the initial team: A starts at +capacity, B at -capacity,
                // and no team at 0, so a beacon begins either fully captured or neutral.
                var beaconStatePoints = beaconTeam.HasValue
                                            ? beaconDescription.initialTeam == Team.A
                                                ? TeamADirection * beaconDescription.pointsCapacity
                                                : TeamBDirection * beaconDescription.pointsCapacity
                                            : 0;
                
                beaconEntity.AddBeaconState(beaconStatePoints, beaconTeam, Maybe<Team>.None);

                // These four components are marked for public replication: the beacon's identity,
                // id, state and name.
                beaconEntity.AddReplication<EntityIdentityComponent>(ReplicationKind.Public);
                beaconEntity.AddReplication<BeaconComponent>(ReplicationKind.Public);
                beaconEntity.AddReplication<BeaconStateComponent>(ReplicationKind.Public);
                beaconEntity.AddReplication<NameComponent>(ReplicationKind.Public);

                processedBeacons++;
            }

            _initialized = processedBeacons > 0;
        }

        private BeaconRushGameSettingsComponent GetSettings()
        {
            // Only a non-null result is cached, so a missing settings entity is looked up again on
            // later calls.
            if (_settings != null)
            {
                return _settings;
            }

            _settings = BeaconsUtils.GetBeaconRushGameSettings(_contexts);
            return _settings;
        }
    }
}
