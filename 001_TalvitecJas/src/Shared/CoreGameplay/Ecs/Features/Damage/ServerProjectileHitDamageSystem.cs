/*
 * Server system that turns the hit reports clients send through replicated HitsAccumulator
 * components into damage, during battle only. For each reporter it skips frames it has already
 * processed and skips friendly fire unless the target allows ally attacks. It feeds each hit into
 * an accumulator keyed by server frame, source and target, and it records the highest frame seen
 * on the reporter's server entity. Damage is dealt only from reports by the actor controlling the
 * hit's source, once per hit key and client frame, as kinetic damage through DoDamage.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public class ServerProjectileHitDamageSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerProjectileHitDamageSystem>();

        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _hitReporters;
        private readonly IGroup<ServerEntity> _actors;
        /// <summary>
        /// Last client frame handled for each reporting actor, so a reporter is processed again
        /// only when its frame advances.
        /// </summary>
        private readonly Dictionary<CcgActorId, uint> _processedBeholders;
        /// <summary>
        /// One accumulator per hit key, created on the first report of that hit.
        /// </summary>
        private readonly Dictionary<HitKey, ServerHitsAccumulator> _hits;
        private readonly ITimeService _timeService;
        private readonly float _clientActivityTimeout;

        public ServerProjectileHitDamageSystem(Contexts contexts, ITimeService timeService, float clientActivityTimeout)
        {
            _contexts = contexts;
            _clientActivityTimeout = clientActivityTimeout;
            _timeService = timeService;
            _processedBeholders = new Dictionary<CcgActorId, uint>();
            _hits = new Dictionary<HitKey, ServerHitsAccumulator>();
            _hitReporters = contexts.client.GetGroup(ClientMatcher.HitsAccumulator);
            _actors = contexts.server.GetGroup(ServerMatcher.Actor);
        }

        public void Execute()
        {
            var gameEntity = _contexts.server.gameEntity;
            // Hits are ignored outside the Battle state, including before any game state exists.
            if (!gameEntity.hasGameState || gameEntity.gameState.state != Features.Game.GameStates.Battle) return;

            int? onlinePlayersCount = null;
            foreach (var hitReporter in _hitReporters)
            {
                // The online count is computed at most once per Execute, and only if there is at
                // least one reporter.
                onlinePlayersCount ??= GetOnlinePlayersCount();
                ProcessHitReporter(hitReporter, onlinePlayersCount.Value);
            }
        }

        private int GetOnlinePlayersCount()
        {
            var onlinePlayersCount = 0;
            var time = _timeService.TimeSinceStart;
            foreach (var entity in _actors)
            {
                // An actor counts as online when IsStale returns false for the current time and
                // the activity timeout.
                if (!entity.AsSrvActor(_contexts).IsStale(time, _clientActivityTimeout)) onlinePlayersCount++;
            }

            return onlinePlayersCount;
        }

        private void ProcessHitReporter(ClientEntity hitsReporter, int onlinePlayersCount)
        {
            // The replication id links the reporter to the reporting actor's server entity, which
            // must exist and carry an Actor component.
            var entityReplicationId = hitsReporter.replicationId.Value;
            var serverEntity = _contexts.server.GetEntityWithReplicationId(entityReplicationId);
            var actorId = serverEntity.actor.ActorId;
            var clientFrame = hitsReporter.time.value;

            // A frame at or below the last processed one means this report was already handled;
            // with 120 processed, reports stamped 120 or earlier are skipped.
            if (_processedBeholders.TryGetValue(actorId, out var processedFrame) && processedFrame >= clientFrame) return; // Look for not processed hits

            var hitsRecords = hitsReporter.hitsAccumulator.hits;
            if (hitsRecords == null || hitsRecords.Count == 0) return;

            foreach (var (clientHitKey, accumulator) in hitsRecords)
            {
                // HitKey drops the client frame, so reports of the same hit from different clients
                // share one accumulator.
                var hitKey = HitKey.FromClient(clientHitKey);
                var targetEntity = _contexts.server.GetEntityWithEntityIdentity(hitKey.TargetId);
                // The friendly-fire check runs only when the target exists and is not flagged as
                // attackable by allies.
                if (targetEntity != null && !targetEntity.isCanBeAttackedByAlly && IsFriendlyFire(hitKey)) continue;

                // The hit's client frame is both the frame RegisterHit uses to ignore repeats and
                // the value stored as last-seen below.
                var serverFrame = clientHitKey.ClientFrame;
                RegisterHit(actorId, hitKey, (int)serverFrame, accumulator.count, accumulator.damage, onlinePlayersCount, out var confirmedHitsCount, out var confirmedHitsDamage);
                DealDamageWithHack(hitKey, actorId, new KeyValuePair<ClientHitKey, HitsAccumulatorComponent.HitsHolder>(clientHitKey, accumulator));

                if (serverEntity.hasShooterBeholderLastSeenFrame)
                {
                    var lastSeenFrame = serverEntity.shooterBeholderLastSeenFrame;
                    // The last-seen frame only moves forward; a smaller frame leaves it unchanged.
                    if (lastSeenFrame.value < serverFrame) lastSeenFrame.value = serverFrame;
                }
                else serverEntity.AddShooterBeholderLastSeenFrame(serverFrame);
            }

            // The frame is marked as processed only after all of its hits have been handled.
            _processedBeholders[actorId] = clientFrame;
        }

        /// <summary>
        /// For each actor, the (hit key, client frame) pairs already turned into damage, so the
        /// same report never deals damage twice.
        /// </summary>
        private readonly Dictionary<CcgActorId, HashSet<(HitKey, uint)>> _hackRegisteredHits = new();
        private void DealDamageWithHack(HitKey hitKey, CcgActorId beholderId, KeyValuePair<ClientHitKey, HitsAccumulatorComponent.HitsHolder> hit)
        {
            var sourceEntity = _contexts.server.GetEntityWithEntityIdentity(hitKey.SourceId);
            // Only the actor controlling the hit's source can cause damage through this path;
            // other observers' reports stop here.
            if (sourceEntity == null || !sourceEntity.ControlledBy(beholderId)) return;

            if (!_hackRegisteredHits.TryGetValue(beholderId, out var hashSet))
            {
                hashSet = new HashSet<(HitKey, uint)>();
                _hackRegisteredHits.Add(beholderId, hashSet);
            }
            
            // Add returns false for a repeated pair, such as the same hit key and client frame
            // arriving again in a later report.
            if (!hashSet.Add((hitKey, hit.Key.ClientFrame))) return;
            DealDamage(hitKey, hit.Value.count, hit.Value.damage);
        }

        private bool RegisterHit(
            CcgActorId actorId, HitKey hitKey, int clientFrame,
            int hitsCount, int hitsDamage, int onlinePlayersCount,
            out int confirmedHitsCount, out int confirmedHitsDamage)
        {
            if (!_hits.TryGetValue(hitKey, out var accumulator))
            {
                accumulator = new ServerHitsAccumulator();
                _hits.Add(hitKey, accumulator);
            }

            return accumulator.RegisterBeholder(actorId, clientFrame, hitsCount, hitsDamage, onlinePlayersCount, out confirmedHitsCount, out confirmedHitsDamage);
        }

        private void DealDamage(HitKey hitKey, int hitsCount, int hitsDamage)
        {
            var serverContext = _contexts.server;
            var target = serverContext.GetEntityWithEntityIdentity(hitKey.TargetId);
            if (target == null) return;
            // Hits on missing or dead targets are dropped silently, while a target without health
            // is logged as an error.
            if (target.hasDead) return;
            if (!target.hasHealth)
            {
                Log.Error($"Target without health component:\r\n{target}");
                return;
            }

            var source = serverContext.GetEntityWithEntityIdentity(hitKey.SourceId);
            if (source == null)
            {
                Log.Error($"Damage source not found (source_id={hitKey.SourceId})");
                return;
            }

            // The source must carry an owner id, which becomes the damage's source actor.
            DealDamage(source.ownerId.Value, hitKey.SourceId, target, false, (uint)hitsCount, (uint)hitsDamage);
        }

        private void DealDamage(CcgActorId sourceActorId, CcgEntityId sourceId, ServerEntity target, bool isEffect, uint hitsCount, uint damageAmount) =>
            DamageUtils.DoDamage(_contexts, sourceActorId, sourceId, target.entityIdentity.value, DamageKind.Kinetic, isEffect, hitsCount, damageAmount);

        private bool IsFriendlyFire(HitKey hitKey)
        {
            var serverContext = _contexts.server;
            if (!TryGetEntityActor(serverContext, hitKey.SourceId, out var sourceActorId))
                return false;

            if (!TryGetEntityActor(serverContext, hitKey.TargetId, out var targetActorId))
                return false;

            // Friendly fire requires both entities to have owning actors and both actors to share
            // a team; if anything is missing, the hit counts as not friendly.
            if (!sourceActorId.hasTeam || !targetActorId.hasTeam) return false;
            return sourceActorId.team.value == targetActorId.team.value;
        }

        private static bool TryGetEntityActor(ServerContext context, CcgEntityId entityId, out ServerEntity actor)
        {
            var serverEntity = context.GetEntityWithEntityIdentity(entityId);
            if (serverEntity is null)
            {
                actor = null;
                return false;
            }

            if (!serverEntity.hasOwnerId)
            {
                actor = null;
                return false;
            }

            // The owner id is resolved to its actor entity, which holds the team.
            actor = context.GetEntityWithActor(serverEntity.ownerId.Value);
            return actor != null;
        }

        /// <summary>
        /// Server-side hit identity made of server frame, source and target, without the client
        /// frame, so the same hit reported by different clients maps to one key.
        /// </summary>
        private readonly struct HitKey : IEquatable<HitKey>
        {
            private readonly uint _serverFrame;
            public readonly CcgEntityId SourceId;
            public readonly CcgEntityId TargetId;

            public static HitKey FromClient(ClientHitKey hitKey) =>
                new HitKey(hitKey.ServerFrame, hitKey.SourceId, hitKey.TargetId);

            private HitKey(uint serverFrame, CcgEntityId sourceId, CcgEntityId targetId)
            {
                _serverFrame = serverFrame;
                SourceId = sourceId;
                TargetId = targetId;
            }

            public bool Equals(HitKey other) =>
                _serverFrame == other._serverFrame &&
                Equals(SourceId, other.SourceId) &&
                Equals(TargetId, other.TargetId);

            public override bool Equals(object obj) =>
                obj is HitKey other && Equals(other);

            public override int GetHashCode()
            {
                unchecked
                {
                    // Same multiply-by-397 and XOR mixing as ClientHitKey, over three fields.
                    var hashCode = (int)_serverFrame;
                    hashCode = (hashCode * 397) ^ SourceId.GetHashCode();
                    hashCode = (hashCode * 397) ^ TargetId.GetHashCode();
                    return hashCode;
                }
            }

            public static bool operator ==(HitKey left, HitKey right) =>
                left.Equals(right);

            public static bool operator !=(HitKey left, HitKey right) =>
                !left.Equals(right);
        }
    }
}
