/*
 * Turns a projectile's area-of-effect explosion into hits on nearby damage acceptors. The
 * projectile overload registers an optional visual hit, builds an AoeDamageInfo around the impact
 * point and hands it to the info overload. That overload first hits the direct victim, then
 * filters every other acceptor by death, owner and a bounding-box test. Each acceptor that passes
 * is sampled as one point or a ring of points in a per-thread scratch list. When obstacles are
 * ignored, the first sample inside the radius registers a hit at once; otherwise one raycast per
 * sample is scheduled and its handles are stored on a new ScheduledAoeScanComponent entity instead
 * of being resolved here.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
    public sealed class ScheduleAoeHitResolver : IProjectileHitResolver
    {
        private static readonly ILog Log = LogManager.CreateLog<ScheduleAoeHitResolver>();

        public static readonly ScheduleAoeHitResolver Instance = new ScheduleAoeHitResolver();

        /// <summary>
        /// Per-thread scratch list shared by FillAoeHitPositions and its two consumers. It is
        /// refilled for each acceptor, so each fill must be used before the next one. ThreadStatic
        /// fields get no initializer on each thread, which is why ResolveHits creates the list
        /// lazily.
        /// </summary>
        [System.ThreadStatic] private static List<Vector3> _reusableAoeHitPositions;

        /// <summary>
        /// The resolver holds no instance state, so callers go through Instance.
        /// </summary>
        private ScheduleAoeHitResolver()
        {
        }

        public void ResolveHits(
            Contexts contexts,
            HitScansService hitScansService,
            ClientEntity projectile,
            Maybe<ClientEntity> victimOpt,
            uint damage,
            ref RaycastHit hit)
        {
            // Without AOE settings the error is logged and no damage is dealt, not even to the
            // direct victim.
            if (projectile.hasAoeDamage == false)
            {
                Log.Error("AOE settings not found:\r\n" + projectile);
                return;
            }

            AoeDamageSettings settings = projectile.aoeDamage.Settings;
            Vector3 hitPoint = hit.point;
            Vector3 hitNormal = hit.normal;

            if (projectile.hasHitVfx)
            {
                Maybe<HitVisual> hitVisual = new HitVisual(
                    hitVfx: projectile.hitVfx.name,
                    hitObject: hit.collider.gameObject
                );

                contexts.client.RegisterHit(projectile, Maybe<CcgEntityId>.None, hitPoint, hitNormal, hitVisual);
            }

            // The source id is the projectile's parent, which ProjectilesFactory sets to the
            // weapon. The center is moved 0.1 units off the surface along the hit normal.
            var info = new AoeDamageInfo(
                projectile.parent.Value,
                hitPoint + hitNormal * 0.1f,
                hitNormal,
                projectile.shootFrame.value,
                damage,
                settings.Radius
            );

            ResolveHits(contexts, hitScansService, victimOpt, info, settings.IgnoreObstacles);
        }

        /// <summary>
        /// The direct victim, if alive, is hit here and then left out of the area pass, so it is
        /// hit only once. victim stays null when there is no victim, and IsValidAcceptor checks for
        /// that.
        /// </summary>
        public void ResolveHits(
            Contexts contexts,
            HitScansService hitScansService,
            Maybe<ClientEntity> victimOpt,
            AoeDamageInfo info,
            bool ignoreObstacles)
        {
            ClientContext clientContext = contexts.client;

            // Created here on first use on each thread; the helpers below assume the list exists.
            _reusableAoeHitPositions ??= new List<Vector3>();

            if (victimOpt.TryGet(out ClientEntity victim) && !victim.hasDead)
            {
                clientContext.RegisterHit(Maybe<ClientEntity>.None, victim.entityIdentity.value, info,
                    info.HitNormal);
            }

            var damageAcceptors = clientContext.GetGroup(ClientMatcher.PhysicalDamageAcceptor);
            // The owner is looked up in the client context first and in the server context second.
            var projectileOwnerId = GetProjectileOwner(info, contexts);
            
            // Ignoring obstacles resolves area hits immediately by distance; otherwise raycasts
            // are only scheduled and no area hit is registered in this call.
            if (ignoreObstacles)
            {
                ResolveHitByPositions(damageAcceptors, ref info, clientContext, projectileOwnerId, victim);
                return;
            }
            
            ScheduleHitResolving(hitScansService, damageAcceptors, ref info, clientContext, projectileOwnerId, victim);
        }

        private static void ResolveHitByPositions(
            IGroup<ClientEntity> damageAcceptors,
            ref AoeDamageInfo info,
            ClientContext clientContext,
            CcgActorId projectileOwnerId,
            ClientEntity victim)
        {
            foreach (var damageAcceptor in damageAcceptors)
            {
                if (!IsValidAcceptor(ref info, damageAcceptor, projectileOwnerId, victim))
                {
                    continue;
                }

                FillAoeHitPositions(damageAcceptor);
                CheckHitByDistance(ref info, clientContext, damageAcceptor);
            }
        }

        /// <summary>
        /// Creates one scan entity per explosion, even when no acceptor passes the filter. The
        /// GetOrAdd initializer creates or clears the raycast map, and the damage info is copied
        /// onto the component.
        /// </summary>
        private static void ScheduleHitResolving(
            HitScansService hitScansService,
            IGroup<ClientEntity> damageAcceptors,
            ref AoeDamageInfo info,
            ClientContext clientContext,
            CcgActorId projectileOwnerId,
            ClientEntity victim)
        {
            var entity = clientContext.CreateEntity();
            entity.GetOrAdd<ScheduledAoeScanComponent>(component =>
            {
                component.rayCasts ??=
                    new Dictionary<CcgEntityId, HitScanHandle[]>();
                component.rayCasts.Clear();
            }).damageInfo = info;
            var scheduleAoeScanEntity = entity.scheduledAoeScan;

            foreach (var damageAcceptor in damageAcceptors)
            {
                if (!IsValidAcceptor(ref info, damageAcceptor, projectileOwnerId, victim))
                {
                    continue;
                }

                FillAoeHitPositions(damageAcceptor);
                ScheduleRaycasts(ref info, hitScansService, scheduleAoeScanEntity, damageAcceptor);
            }
        }

        /// <summary>
        /// Checks run from cheapest to most costly: dead acceptors, acceptors with the projectile's
        /// owner id unless they can be attacked by allies, the direct victim, and finally the box
        /// test against the blast.
        /// </summary>
        private static bool IsValidAcceptor(ref AoeDamageInfo info, ClientEntity damageAcceptor,
            CcgActorId projectileOwnerId, ClientEntity victim)
        {
            if (damageAcceptor.hasDead)
            {
                return false;
            }
            
            if (damageAcceptor.ownerId.Value == projectileOwnerId && !damageAcceptor.isCanBeAttackedByAlly)
            {
                return false;
            }
            
            if (victim != null && victim.entityIdentity.value == damageAcceptor.entityIdentity.value)
            {
                return false;
            }
            
            return TestDamageAcceptorWithAaBb(ref info, damageAcceptor);
        }

        private static CcgActorId GetProjectileOwner(AoeDamageInfo info, Contexts contexts)
        {
            var clientOwnerEntity = contexts.client.GetEntityWithEntityIdentity(info.SourceId);
            if (clientOwnerEntity != null)
            {
                return clientOwnerEntity.ownerId.Value;
            }
            
            return contexts.server.GetEntityWithEntityIdentity(info.SourceId).ownerId.Value;
        }

        /// <summary>
        /// Schedules one raycast per sample point, from the blast center toward that point and at
        /// most Radius long. The array is new for each acceptor because the scratch list is
        /// overwritten for the next one. Handles are keyed by the acceptor's identity, and
        /// Dictionary.Add throws if the same identity comes twice.
        /// </summary>
        private static void ScheduleRaycasts(ref AoeDamageInfo info, HitScansService hitScansService,
            ScheduledAoeScanComponent scheduleAoeScan, ClientEntity damageAcceptor)
        {
            var hitScanHandles = new HitScanHandle[_reusableAoeHitPositions.Count];
            for (var i = 0; i < _reusableAoeHitPositions.Count; i++)
            {
                var position = _reusableAoeHitPositions[i];
                HitScanHandle hitScanHandle =
                    hitScansService.ScheduleRaycast(info.Center, (position - info.Center).normalized, info.Radius,
                        1409);
                hitScanHandles[i] = hitScanHandle;
            }

            scheduleAoeScan.rayCasts.Add(damageAcceptor.entityIdentity.value, hitScanHandles);
        }

        /// <summary>
        /// Registers at most one hit per acceptor: the first sample point within the radius wins,
        /// with a normal pointing from that point back to the center. Example: with radius 3, a
        /// point 2.9 away passes because 8.41 ≤ 9.
        /// </summary>
        private static void CheckHitByDistance(ref AoeDamageInfo info, ClientContext clientContext,
            ClientEntity damageAcceptor)
        {
            foreach (var position in _reusableAoeHitPositions)
            {
                var centerToHit = position - info.Center;
                if (centerToHit.sqrMagnitude > info.SqrRadius)
                {
                    continue;
                }

                clientContext.RegisterHit(Maybe<ClientEntity>.None, damageAcceptor.entityIdentity.value, info,
                    hitNormal: (info.Center - position).normalized);
                break;
            }
        }

        /// <summary>
        /// Without hit bounds the acceptor is a single point at its position. With bounds it
        /// becomes an ellipse of max(8, Segments) points around the position plus Offset, with
        /// radius X along world x and Z along world z; Segments 4 still gives 8 points 45° apart.
        /// </summary>
        private static void FillAoeHitPositions(ClientEntity damageAcceptor)
        {
            _reusableAoeHitPositions.Clear();
            Vector3 center = damageAcceptor.position.value;

            if (damageAcceptor.hasAoeHitBounds == false)
            {
                _reusableAoeHitPositions.Add(center);
                return;
            }

            center += damageAcceptor.aoeHitBounds.Offset;

            var aoeHitBounds = damageAcceptor.aoeHitBounds;
            float angle = 0;
            // Turns the circle drawn in the local XY plane into the horizontal plane: local y maps
            // to world z and local x to world −x.
            Quaternion rot = Quaternion.LookRotation(Vector3.up, Vector3.forward);
            var circle = Vector3.zero;

            float radiusX = aoeHitBounds.X;
            float radiusZ = aoeHitBounds.Z;
            int segmentCount = global::System.Math.Max(8, aoeHitBounds.Segments);
            float angleList = 360f / segmentCount;

            for (var i = 0; i < segmentCount; i++)
            {
                circle.x = Mathf.Sin(Mathf.Deg2Rad * angle) * radiusX;
                circle.y = Mathf.Cos(Mathf.Deg2Rad * angle) * radiusZ;

                var finalCircle = rot * circle + center;

                _reusableAoeHitPositions.Add(finalCircle);

                angle += angleList;
            }
        }

        /// <summary>
        /// A broad test only, using a cube of half-size Radius plus the larger bound radius around
        /// the blast center. Example: radius 3 with bounds X 1 and Z 2 gives 5, so an acceptor 4.5
        /// units away on x passes and one 5.5 away fails. Acceptors without a position always fail,
        /// which also protects FillAoeHitPositions.
        /// </summary>
        private static bool TestDamageAcceptorWithAaBb(ref AoeDamageInfo info, ClientEntity damageAcceptor)
        {
            if (!damageAcceptor.hasPosition)
            {
                return false;
            }
            
            var center = damageAcceptor.position.value;
            var acceptorCollisionRadius = 0f;
            
            if (damageAcceptor.hasAoeHitBounds)
            {
                AoeHitBoundsComponent aoeHitBounds = damageAcceptor.aoeHitBounds;
                
                center += aoeHitBounds.Offset;
                acceptorCollisionRadius = Mathf.Max(aoeHitBounds.X, aoeHitBounds.Z);
            }

            var combinedRadius = info.Radius + acceptorCollisionRadius;
            
            return center.x >= info.Center.x - combinedRadius && center.x <= info.Center.x + combinedRadius
                                                              && center.y >= info.Center.y - combinedRadius &&
                                                              center.y <= info.Center.y + combinedRadius &&
                                                              center.z >= info.Center.z - combinedRadius &&
                                                              center.z <= info.Center.z + combinedRadius;
        }
    }
}
