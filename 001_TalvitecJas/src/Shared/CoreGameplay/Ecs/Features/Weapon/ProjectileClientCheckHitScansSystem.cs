/*
 * Finishes scheduled hit scans for client projectiles each frame and applies the results. The
 * system polls projectiles that have Projectile and ScheduledHitScan but not Disable; while a scan
 * is pending, the frame delta is added to TransferredTime. A finished scan is read and released
 * and its component is removed. A hit collider then goes through the projectile's hit rules, which
 * may register damage through a hit resolver and schedule destruction; with no hit, an AoE
 * projectile may be destroyed at once. The resulting position is written to the entity and to its
 * view.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Entity = Entitas.Entity;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon  
{
    public class ProjectileClientCheckHitScansSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly HitScansService _hitScansService;
        /// <summary>
        /// Membership changes during the loop: removing ScheduledHitScan or setting Disable takes a
        /// projectile out of this group.
        /// </summary>
        private readonly IGroup<ClientEntity> _projectiles;

        private readonly List<ClientEntity> _projectilesIterator;
        private static readonly ILog Log = LogManager.CreateLog<ProjectileClientCheckHitScansSystem>();

        public ProjectileClientCheckHitScansSystem(Contexts contexts, HitScansService hitScansService)
        {
            _contexts = contexts;
            _hitScansService = hitScansService;
            _projectilesIterator = new List<ClientEntity>();
            _projectiles = contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.Projectile,
                ClientMatcher.ScheduledHitScan
            ).NoneOf(
                ClientMatcher.Disable
            ));
        }

        public void Execute()
        {
            if (_projectiles.count == 0)
            {
                return;
            }
            try
            {
                HandleProjectiles();
            }
            finally
            {
                // The iteration list is emptied even when handling throws, so it holds no entity
                // references between frames.
                _projectilesIterator.Clear();
            }
        }

        private void HandleProjectiles()
        {
            float dt = _contexts.client.systemTime.Delta;
            foreach (ClientEntity projectile in _projectiles.IterateOver(_projectilesIterator, false))
            {
                HandleProjectile(projectile, dt);
            }
        }

        private void HandleProjectile(ClientEntity projectile, float dt)
        {
            HitScanHandle handle = projectile.scheduledHitScan.handle;
            // Scan still running: the projectile keeps its position and adds up waiting time. For
            // example, three pending frames of 0.016 s give a TransferredTime of 0.048.
            if (!handle.IsCompleted)
            {
                float seconds = projectile.hasTransferredTime ? projectile.transferredTime.seconds : 0f;
                projectile.ReplaceTransferredTime(seconds + dt);
                return;
            }

            RaycastHit hit = new RaycastHit();
            handle.GetHit(ref hit);
            // The IsReleased check makes Release run only once per handle.
            if (!handle.IsReleased)
            {
                handle.Release();
            }

            // Removing the component ends polling for this scan; the projectile leaves the group
            // until it gets ScheduledHitScan again.
            projectile.RemoveScheduledHitScan();
            IHitDescription hitDescription = projectile.hitDescription.description;
            ProjectileNextPositionComponent nextPosition = projectile.projectileNextPosition;
            PositionComponent position = projectile.position;
            // By default the projectile moves to its precomputed next position. A hit rule that
            // stops it replaces this with the hit point, and an instant AoE destroy keeps the
            // current position.
            Vector3 destinationPosition = nextPosition.position;
            bool orientationChange = nextPosition.orientationChanged;

            if (hit.collider != null)
            {
                destinationPosition = HandleHitRules(
                    projectile,
                    hitDescription,
                    hit,
                    destinationPosition
                );
            }
            else if (projectile.IsInstantDestroyableAoeProjectile(dt, out ScheduleAoeHitResolver aoeResolver))
            {
                ProjectileUtils.DestroyAoeProjectileWithDealDamage(_contexts, projectile, _hitScansService, aoeResolver);
                destinationPosition = position.value;
            }

            position.value = destinationPosition;
            if (projectile.hasView)
            {
                IProjectileViewController viewController = (IProjectileViewController)projectile.view.Controller;
                viewController.SetPosition(destinationPosition, orientationChange);
            }
        }

        private Vector3 HandleHitRules(
            ClientEntity projectile,
            IHitDescription projectileHitDescription,
            RaycastHit hit,
            Vector3 destinationPosition
        )
        {
            IReadOnlyList<RuleHitMaskDescription> rules = projectileHitDescription.Rules;
            foreach (RuleHitMaskDescription rule in rules)
            {
                // Example: a collider on layer 8 gives bit 256, which matches a mask of 257
                // (layers 0 and 8).
                int layer = 1 << hit.collider.gameObject.layer;
                if (ContainsInMask(rule.mask.value, layer))
                {
                    // Rules are checked in order. Destroy and HitAndDestroy stop the projectile at
                    // the hit point only when their check passes; otherwise later rules still run.
                    // Hit registers damage but never stops the projectile.
                    switch (rule.type)
                    {
                        case HitActionType.Destroy:
                        {
                            if (IsCorrectTarget(projectile, hit))
                            {
                                ScheduleDestroy(projectile);
                                return hit.point;
                            }

                            break;
                        }
                        case HitActionType.Hit:
                        {
                            TryHit(projectile, hit);
                            break;
                        }
                        case HitActionType.HitAndDestroy:
                        {
                            if (TryHit(projectile, hit))
                            {
                                ScheduleDestroy(projectile);
                                return hit.point;
                            }

                            break;
                        }
                        default:
                            // An unknown rule type throws.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            // No rule stopped the projectile, so it continues to its next position.
            return destinationPosition;
        }

        private static void ScheduleDestroy(ClientEntity projectile)
        {
            // Disable is set on both paths, which removes the projectile from this system's group
            // at once. A view with IViewDestroyWithDelay gets its delay before the entity is
            // destroyed.
            if (projectile.hasView)
            {
                IViewDestroyWithDelay viewController = projectile.view.Controller as IViewDestroyWithDelay;
                if (viewController != null)
                {
                    projectile.isDisable = true;
                    projectile.DestroyAfter(viewController.DestroyDelay);
                    viewController.BeginDestroyDelay();
                    return;
                }
            }
            
            projectile.isDisable = true;
            projectile.DestroyImmediately();
        }

        private bool TryHit(ClientEntity projectile, RaycastHit hit)
        {
            // The result depends only on the target check. It is true even when TryRegisterHit
            // returns without registering, so HitAndDestroy still destroys the projectile.
            if (!IsCorrectTarget(projectile, hit))
            {
                return false;
            }

            TryRegisterHit(hit, projectile);
            return true;
        }

        /// <summary>
        /// Decides whether a hit counts, checked in this order. A hit on the default layer, a hit
        /// with no view entity, a victim that allies can attack, or a projectile without a parent
        /// counts. A parent missing on the server or a victim without an owner does not count, and
        /// the shooter's own actor never counts. Layers other than Shield count. On a Shield the
        /// hit counts unless both actors have teams and the teams match. Example: team 1 shooting a
        /// team 1 shield gives false, and a team 2 shield gives true.
        /// </summary>
        private bool IsCorrectTarget(ClientEntity projectileEntity, RaycastHit target)
        {
            if (target.transform.gameObject.layer == GameLayers.Default)
            {
                return true;
            }

            IViewController controller = target.transform.GetComponentInParent<IViewController>();
            if (controller == null || controller.Entity == null)
            {
                return true;
            }

            ClientEntity victimEntity = controller.Entity;
            if (victimEntity.isCanBeAttackedByAlly)
            {
                return true;
            }

            if (!projectileEntity.hasParent)
            {
                return true;
            }

            // The projectile's parent is looked up on the server, and its owner is taken as the
            // shooting actor.
            ServerEntity parentEntity = _contexts.server.GetEntityWithEntityIdentity(projectileEntity.parent.Value);
            if (parentEntity == null)
            {
                return false;
            }

            CcgActorId shooterActorId = parentEntity.ownerId.Value;
            int shooterActorIdValue = shooterActorId.Value;
            if (!victimEntity.hasOwnerId)
            {
                Log.Error("Unexpected projectile collision (" +
                          $"game_object={GetViewControllerName(controller)}," +
                          $"entity={victimEntity})");
                return false;
            }

            CcgActorId victimActorId = victimEntity.ownerId.Value;
            if (victimActorId.Value == shooterActorIdValue)
            {
                return false;
            }

            if (target.transform.gameObject.layer != GameLayers.Shield)
            {
                return true;
            }

            ServerEntity shooterEntity = _contexts.server.GetEntityWithActor(shooterActorId);
            ServerEntity victimActorEntity = _contexts.server.GetEntityWithActor(victimActorId);
            if (shooterEntity == null || victimActorEntity == null || !shooterEntity.hasTeam || !victimActorEntity.hasTeam)
            {
                return true;
            }

            int shooterTeamId = shooterEntity.team.value.Id;
            int victimTeamId = victimActorEntity.team.value.Id;
            return shooterTeamId != victimTeamId;
        }

        /// <summary>
        /// True when every bit of value is set in mask. Mask 0b101 with value 0b100 gives 0b101, so
        /// true; with value 0b010 it gives 0b111, so false.
        /// </summary>
        private bool ContainsInMask(int mask, int value)
        {
            return mask == (mask | value);
        }

        private static string GetViewControllerName(IViewController controller)
        {
            // Any exception, such as a controller that is not a MonoBehaviour, yields "error", so
            // the log line is still written.
            try
            {
                return ((MonoBehaviour) controller).gameObject.name;
            }
            catch (Exception)
            {
                return "error";
            }
        }

        private void TryRegisterHit(RaycastHit hit, ClientEntity projectile)
        {
            // A hit needs a shoot frame; a missing or zero frame is logged and the hit is dropped.
            if (!projectile.hasShootFrame || projectile.shootFrame.value == 0)
            {
                Log.Error("Projectile without or wrong hit frame were found");
                return;
            }

            // Without a HitResolver component, the point resolver is used.
            IProjectileHitResolver resolver = projectile.hasHitResolver
                ? projectile.hitResolver.Value
                : PointHitResolver.Instance;
            Maybe<ClientEntity> victimMaybe = FindVictim(hit);
            ServerEntity parent = projectile.hasParent
                ? _contexts.server.GetEntityWithEntityIdentity(projectile.parent.Value)
                : null;
            // A parent that was set but no longer exists on the server cancels the hit.
            if (projectile.hasParent && parent == null)
            {
                return;
            }

            if (victimMaybe.TryGet(out ClientEntity victimEntity) && victimEntity.hasEntityIdentity)
            {
                CcgEntityId entityId = victimEntity.entityIdentity.value;
                // Each victim entity is hit at most once per projectile. Victims without an
                // EntityIdentity are not tracked and can be hit again.
                if (projectile.hitHistory.entities.Contains(entityId))
                {
                    return;
                }

                projectile.hitHistory.entities.Add(entityId);
            }

            // The victim may be None when nothing with a damage acceptor was hit; the resolver is
            // still called with the hit data.
            uint damage = (uint)projectile.damage.amount;
            resolver.ResolveHits(
                _contexts,
                _hitScansService,
                projectile,
                victimMaybe,
                damage,
                ref hit
            );
        }

        /// <summary>
        /// Wraps FindDamageAcceptor's null-or-entity result in a Maybe.
        /// </summary>
        private Maybe<ClientEntity> FindVictim(RaycastHit hit)
        {
            ClientEntity damageAcceptor = _contexts.FindDamageAcceptor(hit.transform);
            if (damageAcceptor != null)
            {
                return Maybe<ClientEntity>.Some(damageAcceptor);
            }

            return Maybe<ClientEntity>.None;
        }
    }
}
