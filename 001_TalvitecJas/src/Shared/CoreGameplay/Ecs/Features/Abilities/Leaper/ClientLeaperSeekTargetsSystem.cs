/*
 * Runs each frame on the client to end leaper jumps. For each server ability entity that has both
 * LeaperAbility and Activation, it finds the client character and client ability with matching
 * identities and decides whether the current activation should stop. A stop happens when the actor
 * is dead or a remote owner is offline. It also happens when a sphere overlap at the ability pivot
 * hits a valid target, or when the character lands. On such a live stop it registers collision
 * hits, resolves area damage and requests a VFX. StopLeaperAbility then records the activation
 * number so that activation is not handled again, and local characters stopped mid-jump are queued
 * for a timed input block once grounded.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public class ClientLeaperSeekTargetsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly HitScansService _hitScansService;
        private readonly IGroup<ServerEntity> _leaperAbilities;
        /// <summary>
        /// Fixed buffer for OverlapSphereNonAlloc, so at most 10 colliders are examined per check
        /// and any further overlaps are not returned.
        /// </summary>
        private readonly Collider[] _colliders = new Collider[10];
        /// <summary>
        /// Targets already hit during one IsJumpShouldBeStopped call; it is cleared at the start of
        /// that call, so an acceptor with several colliders is hit once per check.
        /// </summary>
        private readonly HashSet<ClientEntity> _reusableTargets;
        /// <summary>
        /// Local character and ability pairs whose jump was stopped; they stay across frames until
        /// the character is grounded or dead.
        /// </summary>
        private readonly List<(ClientEntity characterController, ClientEntity abilityEntity)> _blockInputAfterGrounded;
        /// <summary>
        /// Scratch list of pairs to drop from the pending list, because a List cannot be modified
        /// while it is being enumerated.
        /// </summary>
        private readonly List<(ClientEntity characterController, ClientEntity abilityEntity)> _removeFromBlockInputAfterGrounded;
        private static readonly ILog Log = LogManager.CreateLog<ClientLeaperSeekTargetsSystem>();

        public ClientLeaperSeekTargetsSystem(Contexts contexts, HitScansService hitScansService)
        {
            _contexts = contexts;
            _hitScansService = hitScansService;
            _reusableTargets = new HashSet<ClientEntity>();
            _blockInputAfterGrounded = new List<(ClientEntity characterController, ClientEntity abilityEntity)>();
            _removeFromBlockInputAfterGrounded = new List<(ClientEntity characterController, ClientEntity abilityEntity)>();
            // Only server abilities carrying both a LeaperAbility and an Activation component are
            // visited each frame.
            _leaperAbilities = contexts.server.GetGroup(
                ServerMatcher.AllOf(
                    ServerMatcher.LeaperAbility,
                    ServerMatcher.Activation));
        }

        public void Execute()
        {
            var clientContext = _contexts.client;
            var serverContext = _contexts.server;
            foreach (var serverAbility in _leaperAbilities)
            {
                var character = clientContext.GetEntityWithEntityIdentity(serverAbility.parent.Value);
                var clientAbility = clientContext.GetEntityWithEntityIdentity(serverAbility.entityIdentity.value);
                // Skip until the client holds entities with the same identity as the server parent
                // and the server ability.
                if (character == null || clientAbility == null)
                {
                    continue;
                }

                // Despite its name, this is the kind an earlier frame stored in LeaperRemoteTrack:
                // the client character's kind, or LeaperJump forced for a remote character still
                // far from its server position. It is Unknown before the first write.
                var serverMoveBehaviourKind = clientAbility.hasLeaperRemoteTrack
                    ? clientAbility.leaperRemoteTrack.lastMoveBehaviourKind
                    : PhysicsMoveBehaviourKind.Unknown;
                var clientMoveBehaviourKind = character.hasPhysicsMoveBehaviour
                    ? character.physicsMoveBehaviour.behaviourKind
                    : PhysicsMoveBehaviourKind.Unknown;

                // Work only while this activation is not yet stopped; a new activation number on
                // the server makes the stored LeaperAbilityStopped stale, so the ability is
                // processed again.
                if (!clientAbility.hasLeaperAbilityStopped
                    || clientAbility.leaperAbilityStopped.activationNumber != serverAbility.activation.activationNumber.value)
                {
                    var actor = serverContext.GetEntityWithEntityIdentity(serverAbility.parent.Value);
                    // True when the local player controls the server actor; it selects local-only
                    // rules such as distance checks, physics reset and input blocking.
                    var isLocalPlayer = AiCompanion.ControlledBy(actor, clientContext.localPlayer.Id);

                    var abilityActor = serverContext.GetEntityWithActor(serverAbility.ownerId.Value);
                    // A dead actor stops the ability for anyone, and a remote actor also stops
                    // when the owner's actor entity is not online.
                    if (actor.hasDead || (!isLocalPlayer && !abilityActor.isOnline))
                    {
                        if (Log.IsDebugEnabled())
                        {
                            Log.Debug("Stop leaper ability (game_id=" + serverContext.game.id.Value + ","
                                + $"actor_id={actor.ownerId.Value},"
                                + $"is_local={isLocalPlayer},"
                                + $"is_dead={actor.hasDead},"
                                + $"is_online={abilityActor.isOnline},"
                                + $"is_leaper_aim={clientAbility.hasLeaperAimingState},"
                                + $"is_leaper_jump={clientAbility.hasLeaperJumpState})");
                        }

                        // This path only does the stop bookkeeping, with no hits, area damage or
                        // VFX.
                        StopLeaperAbility(character, clientAbility, serverAbility, isLocalPlayer, _blockInputAfterGrounded);
                    }
                    else
                    {
                        // Stores this frame's client kind, so the next frame can tell whether the
                        // character was jumping.
                        clientAbility.ReplaceLeaperRemoteTrack(clientMoveBehaviourKind);

                        var shouldBeStopped = false;
                        // NOTE: В начале попадания в LeaperAim у клиента может быть еще старая поведения LeaperJump
                        // с уже пройденной траекторией. В этом случае этот пересчет даст isJumpShouldBeStopped == true,
                        // и способность в начале полета прервется, из-за этого не спавнится таймер перезарядки.
                        // Введен пропуск пересчета, если прошлый индикатор или текущей мувбехевиор (серверный или клиентский) - LeaperJump.
                        if (clientMoveBehaviourKind != PhysicsMoveBehaviourKind.LeaperJump)
                        {
                            // When the character is not in LeaperJump, local players and remote
                            // characters that were not jumping last frame just wait. Only a remote
                            // jump that has just ended on the client goes on to the checks below.
                            if (isLocalPlayer || serverMoveBehaviourKind != PhysicsMoveBehaviourKind.LeaperJump)
                            {
                                continue;
                            }

                            // A remote character that was jumping and is still more than about
                            // 0.32 units from the server position (squared distance above 0.1)
                            // keeps LeaperJump as its tracked kind and goes through the normal
                            // stop checks. Once it is within that range, the jump is forced to
                            // stop.
                            var moveBehaviourPos = character.position.value;
                            var serverPos = actor.position.value;
                            if ((moveBehaviourPos - serverPos).sqrMagnitude > 0.1f)
                            {
                                clientAbility.ReplaceLeaperRemoteTrack(PhysicsMoveBehaviourKind.LeaperJump);
                            }
                            else
                            {
                                shouldBeStopped = true;
                            }
                        }

                        // The activation number is used as the shoot frame for every hit
                        // registered for this stop.
                        var shootingFrame = serverAbility.activation.activationNumber.value;
                        // IsJumpShouldBeStopped is evaluated first, so its collision and ground
                        // hits are registered even when shouldBeStopped is already true.
                        if (IsJumpShouldBeStopped(abilityActor.actor.ActorId, character, clientAbility, shootingFrame, isLocalPlayer) || shouldBeStopped)
                        {
                            // Area damage and its VFX happen only on this live stop, not when the
                            // actor died or went offline.
                            DoAoeDamage(clientAbility, shootingFrame);
                            ShowAoeVfx(character, clientAbility);

                            if (Log.IsDebugEnabled())
                            {
                                Log.Debug("Stop live leaper ability (game_id=" + serverContext.game.id.Value + ","
                                    + $"actor_id={actor.ownerId.Value},"
                                    + $"is_local={isLocalPlayer},"
                                    + $"is_leaper_aim={clientAbility.hasLeaperAimingState},"
                                    + $"is_leaper_jump={clientAbility.hasLeaperJumpState})");
                            }

                            StopLeaperAbility(character, clientAbility, serverAbility, isLocalPlayer, _blockInputAfterGrounded);
                        }
                    }
                }
            }

            // Runs after all abilities, so a stop queued this frame for an already grounded
            // character gets its input block right away.
            BlockInputAfterGrounded();
        }

        /// <summary>
        /// Each pending pair waits until its character is grounded and then gets a timed input
        /// block. Dead characters are dropped without a block, and airborne ones stay queued for
        /// later frames.
        /// </summary>
        private void BlockInputAfterGrounded()
        {
            if (_blockInputAfterGrounded.Count == 0)
            {
                return;
            }

            var clientContext = _contexts.client;
            foreach (var pair in _blockInputAfterGrounded)
            {
                if (pair.characterController.hasDead)
                {
                    _removeFromBlockInputAfterGrounded.Add(pair);
                    continue;
                }

                if (pair.characterController.hasGrounded)
                {
                    _removeFromBlockInputAfterGrounded.Add(pair);
                    BlockPlayerInputAfterJump(clientContext, pair.characterController, pair.abilityEntity);
                }
            }

            foreach (var pair in _removeFromBlockInputAfterGrounded)
            {
                // Remove relies on tuple equality and drops one matching pair per scratch entry,
                // so a pair queued twice is cleared twice.
                _blockInputAfterGrounded.Remove(pair);
            }

            _removeFromBlockInputAfterGrounded.Clear();
        }

        /// <summary>
        /// Decides in order: a collision hit around the pivot; then, for the local player,
        /// travelled distance; then landing. Example for a local player with jumpDistance 35 and
        /// minJumpDistance 5: at moveDistance 3 it returns false even when grounded. Between 5 and
        /// 35 it stops on landing and registers a ground hit. At 35 or more it returns whether the
        /// character is grounded, without that ground hit.
        /// </summary>
        private bool IsJumpShouldBeStopped(CcgActorId playerId, ClientEntity character, ClientEntity ability, uint shootFrame, bool isLocalPlayer)
        {
            _reusableTargets.Clear();

            var leaperAbility = ability.leaperAbility;
            // Collision damage uses the ability's mount point pivot and a fixed layer mask; any
            // registered hit ends the jump at once.
            if (TryDoMeleeDamage(playerId, CcgEntityId.ValueOf(leaperAbility.collisionDamageSourceId.value),
                ability.mountPoint.pivot.position, leaperAbility.collisionRadius.value, 1409,
                leaperAbility.collisionDamage.value, shootFrame, _reusableTargets))
            {
                return true;
            }

            if (isLocalPlayer)
            {
                var abilityDescription = (LeaperAbilityDescription)ability.abilityDescription.Value;
                if (ability.leaperJumpState.moveDistance >= abilityDescription.jumpDistance)
                {
                    return character.hasGrounded;
                }

                if (ability.leaperJumpState.moveDistance < abilityDescription.minJumpDistance)
                {
                    return false;
                }
            }

            // Remote characters reach this point directly, so they stop only on collision or
            // landing.
            if (!character.hasGrounded)
            {
                return false;
            }

            var grounded = character.grounded;
            // Registers a hit at the ground contact point and normal, with the character's
            // identity as the source.
            WeaponUtils.RegisterHit(_contexts.client, character.entityIdentity.value, Maybe<ClientEntity>.None,
                grounded.hit.point, grounded.hit.normal);
            return true;
        }

        /// <summary>
        /// Registers a hit for each overlapped collider that passes IsCorrectTarget and is not an
        /// acceptor owned by the player or already registered. A collider with no damage acceptor
        /// still counts and gets a hit without a target entity, so striking plain geometry also
        /// returns true.
        /// </summary>
        private bool TryDoMeleeDamage(
            CcgActorId playerId,
            CcgEntityId sourceId,
            Vector3 pivotPosition,
            float radius,
            int mask,
            uint damage,
            uint shootFrame,
            HashSet<ClientEntity> registeredTargets)
        {
            var collidersAmount = UnityEngine.Physics.OverlapSphereNonAlloc(pivotPosition, radius, _colliders, mask);
            var result = false;
            for (var i = 0; i < collidersAmount; i++)
            {
                if (!IsCorrectTarget(playerId, _colliders[i].transform))
                {
                    continue;
                }

                var target = PhysicalDamageAcceptorCompanion.FindDamageAcceptor(_contexts, _colliders[i].transform);
                var maybeEntity = target == null ? Maybe<ClientEntity>.None : Maybe.Some(target);
                if (maybeEntity.TryGet(out var e))
                {
                    // Skips self-owned acceptors and those hit earlier in this check, so several
                    // colliders on one acceptor deal damage once.
                    if (e.ownerId.Value == playerId || registeredTargets.Contains(e))
                    {
                        continue;
                    }

                    registeredTargets.Add(e);
                }

                result = true;

                // The hit normal points from the closest point on the collider back toward the
                // pivot.
                var targetPoint = _colliders[i].ClosestPoint(pivotPosition);
                WeaponUtils.RegisterHit(_contexts.client, sourceId, Maybe<ClientEntity>.None,
                    maybeEntity.Map(entity => entity.entityIdentity.value),
                    damage, targetPoint,
                    normal: (pivotPosition - targetPoint).normalized, shootFrame);
            }

            return result;
        }

        /// <summary>
        /// Returns false only for views owned by the player itself, or, on layer 10, views whose
        /// owner's server actor has the same team id as the shooter. Every other case counts as a
        /// target, including a missing view, owner, actor or team.
        /// </summary>
        private bool IsCorrectTarget(CcgActorId playerId, UnityEngine.Transform target)
        {
            var viewController = target.GetComponentInParent<IViewController>();
            if (viewController == null || viewController.Entity == null)
            {
                return true;
            }

            var view = viewController.Entity;
            if (view.isCanBeAttackedByAlly)
            {
                return true;
            }

            if (!view.hasOwnerId)
            {
                return true;
            }

            var strikeAbilityId = view.ownerId.Value;
            if (strikeAbilityId.Value == playerId.Value)
            {
                return false;
            }

            var opponentsKind = target.transform.gameObject.layer;
            if (opponentsKind != 10)
            {
                return true;
            }

            var serverShooter = _contexts.server.GetEntityWithActor(playerId);
            var serverOpponent = _contexts.server.GetEntityWithActor(strikeAbilityId);
            if (serverShooter == null || serverOpponent == null || !serverShooter.hasTeam || !serverOpponent.hasTeam)
            {
                return true;
            }

            var shooterTeam = serverShooter.team.value.Id;
            var opponentTeam = serverOpponent.team.value.Id;
            return shooterTeam != opponentTeam;
        }

        /// <summary>
        /// Builds area damage centred on the ability pivot with a zero direction and the activation
        /// number as frame, then hands it to the shared AoE resolver together with
        /// aoeIgnoreObstacles.
        /// </summary>
        private void DoAoeDamage(ClientEntity ability, uint shootFrame)
        {
            var leaperAbility = ability.leaperAbility;
            var pivot = ability.mountPoint.pivot;
            var aoeDamageInfo = new AoeDamageInfo(
                CcgEntityId.ValueOf(leaperAbility.aoeDamageSourceId.value),
                pivot.position,
                Vector3.zero,
                shootFrame,
                leaperAbility.aoeDamage.value,
                leaperAbility.aoeRadius.value);
            ScheduleAoeHitResolver.Instance.ResolveHits(
                _contexts,
                _hitScansService,
                Maybe<ClientEntity>.None,
                aoeDamageInfo,
                leaperAbility.aoeIgnoreObstacles.value);
        }

        /// <summary>
        /// The VFX uses the character's position and direction, not the pivot used for damage.
        /// </summary>
        private void ShowAoeVfx(ClientEntity character, ClientEntity ability)
        {
            var leaperAbility = ability.leaperAbility;
            VisualiseAoeVfx(leaperAbility.aoeVfx.value, character.position.value, character.direction.value);
        }

        /// <summary>
        /// Marks the activation as stopped for every actor. Only for the local player does it also
        /// undo the leap: it restores gravity, removes the jump and aiming states, removes the
        /// aiming input blocks, clears the move behaviour and zeroes velocity.
        /// </summary>
        private static void StopLeaperAbility(
            ClientEntity character,
            ClientEntity clientAbility,
            ServerEntity serverAbility,
            bool isLocalPlayer,
            ICollection<(ClientEntity characterController, ClientEntity abilityEntity)> blockInputAfterGrounded)
        {
            var activationNumber = serverAbility.activation.activationNumber.value;
            // Written before the local check, so remote abilities are also skipped by Execute
            // until the next activation.
            clientAbility.ReplaceLeaperAbilityStopped(activationNumber);
            if (!isLocalPlayer)
            {
                return;
            }

            // Gravity falls back to 10 unless a jump state holds the value saved when the jump
            // began.
            var characterGravity = 10f;
            if (clientAbility.hasLeaperJumpState)
            {
                characterGravity = clientAbility.leaperJumpState.originalGravity;
                // Only a stop during the jump queues the post-landing input block; a stop while
                // still aiming does not.
                blockInputAfterGrounded.Add((character, clientAbility));
                clientAbility.RemoveLeaperJumpState();
            }

            if (clientAbility.hasLeaperAimingState)
            {
                clientAbility.RemoveLeaperAimingState();
                clientAbility.SafeRemoveComponent<BlockMovementInputOfComponent>();
                clientAbility.SafeRemoveComponent<BlockLookInputOfComponent>();
            }

            if (character.hasPhysicsMoveBehaviour)
            {
                character.RemovePhysicsMoveBehaviour();
            }

            VelocityCompanion.SetVelocity(character, Vector3.zero);
            character.ReplaceGravity(characterGravity);
        }

        /// <summary>
        /// Creates a separate entity that blocks the character's movement and look input and is
        /// destroyed after blockInputTimeAfterJump. A duration of zero or less adds no block.
        /// </summary>
        private static void BlockPlayerInputAfterJump(ClientContext clientContext, ClientEntity character, ClientEntity ability)
        {
            var duration = ability.leaperAbility.blockInputTimeAfterJump.value;
            if (duration <= 0)
            {
                return;
            }

            var actorId = character.entityIdentity.value;
            var blockCharacterMoveInputEntity = clientContext.CreateEntity();
            blockCharacterMoveInputEntity.AddBlockMovementInputOf(actorId);
            blockCharacterMoveInputEntity.AddBlockLookInputOf(actorId);
            blockCharacterMoveInputEntity.DestroyAfter(duration);
        }

        /// <summary>
        /// Null, empty or whitespace names request no VFX; EnrichMetaData writes an empty string
        /// when no variant is set.
        /// </summary>
        private void VisualiseAoeVfx(string vfxName, Vector3 position, Vector3 direction)
        {
            if (string.IsNullOrWhiteSpace(vfxName))
            {
                return;
            }

            var e = _contexts.client.CreateEntity();
            e.AddVfxRequest(vfxName, position, direction, null);
        }
    }
}
