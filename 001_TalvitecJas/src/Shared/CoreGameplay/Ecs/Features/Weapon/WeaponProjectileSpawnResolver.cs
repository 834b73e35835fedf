/*
 * Chooses a spawn point, an aim point and an optional aim target for each projectile a weapon
 * fires. Weapons with WeaponMultipleTargets rotate projectiles across a target list and fall back
 * to single-target logic when no list is found. Single-target logic prefers an explicit aim point,
 * then a live aim target; otherwise it shoots straight ahead from an unrestricted point. The class
 * is one shared instance, and it reuses a single AimTargetComponent and a spawn-point buffer, so
 * calls must not overlap. A caller must also read the returned aim target before the next call.
 */
using Talvitec.Jas.Shared.Collections;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Meta.Engine.Core.Commons;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public sealed partial class WeaponProjectileSpawnResolver : IProjectileSpawnResolver
    {
        public static readonly WeaponProjectileSpawnResolver Instance = new WeaponProjectileSpawnResolver();

        /// <summary>
        /// Distance along a spawn point's direction used as the aim point when there is nothing to
        /// aim at.
        /// </summary>
        private const float SpawnPointAimDirectionDistance = 1000f;
        /// <summary>
        /// Every multiple-target result points at this one object, so each call overwrites the aim
        /// target returned by the previous call.
        /// </summary>
        private readonly AimTargetComponent _reusableAimTargetComponent = new AimTargetComponent();
        /// <summary>
        /// Rebuilt on every TryGetSpawnPointForAimPosition call. The 100 is only the starting
        /// capacity.
        /// </summary>
        private readonly CollectionOfStructs<ProjectileSpawnPoint> _reusableSpawnPoints = new CollectionOfStructs<ProjectileSpawnPoint>(100);

        private WeaponProjectileSpawnResolver()
        {
        }

        public bool TryResolveSpawnInfo(Contexts contexts,
            ClientEntity weapon, ProjectileSpawnPoints projectileSpawnPoints,
            uint projectileNumber, ref ProjectileSpawnInfo spawnInfo)
        {
            return weapon.hasWeaponMultipleTargets
                ? TryResolveMultipleTargetSpawnInfo(
                    contexts,
                    weapon, projectileSpawnPoints, projectileNumber, ref spawnInfo
                )
                : TryResolveSingleTargetSpawnInfo(
                    contexts,
                    weapon, projectileSpawnPoints, projectileNumber, ref spawnInfo
                );
        }

        private bool TryResolveMultipleTargetSpawnInfo(Contexts contexts,
            ClientEntity weapon, ProjectileSpawnPoints projectileSpawnPoints,
            uint projectileNumber, ref ProjectileSpawnInfo spawnInfo)
        {
            // The weapon's own target list is tried first, then the owner's, found through the
            // weapon's parent identity.
            List<AimMultipleTargetEntry> targets = null;
            if (weapon.hasAimMultipleTargets)
            {
                targets = weapon.aimMultipleTargets.entries;
            }

            if (targets == null || targets.Count == 0)
            {
                var owner = contexts.client.GetEntityWithEntityIdentity(weapon.parent.Value);
                if (owner != null && owner.hasAimMultipleTargets)
                {
                    targets = owner.aimMultipleTargets.entries;
                }
            }

            // With no targets anywhere, the multiple-target weapon behaves like a single-target
            // one.
            if (targets == null || targets.Count == 0)
            {
                return TryResolveSingleTargetSpawnInfo(contexts, weapon, projectileSpawnPoints, projectileNumber,
                    ref spawnInfo);
            }

            // Projectiles cycle over the first N entries. With targetsCount 3 and 5 entries, N is
            // 3, and projectile 7 takes slot 7 % 3 = 1.
            var targetsCount = math.min(weapon.weaponMultipleTargets.targetsCount, targets.Count);
            var targetSlot = (int)projectileNumber % targetsCount;
            var target = targets[targetSlot];
            var entityToTarget = contexts.client.GetEntityWithEntityIdentity(target.Id);
            // A missing, dead or positionless target gives a straight-ahead shot from an
            // unrestricted point with no aim target. The method returns false when no unrestricted
            // point exists.
            if (entityToTarget == null || entityToTarget.hasDead || !entityToTarget.hasPosition)
            {
                if (projectileSpawnPoints.NotRestricted.Count == 0)
                {
                    return false;
                }

                var firstSpawnPoint = GetSpawnPoint(projectileSpawnPoints.NotRestricted, projectileNumber);
                spawnInfo.spawnPoint = firstSpawnPoint;
                spawnInfo.aimTarget = Maybe<AimTargetComponent>.None;
                // Example: position (0,1,0) with direction (0,0,2) gives aim point (0,1,1000).
                spawnInfo.aimPoint = firstSpawnPoint.Position + (firstSpawnPoint.Direction.normalized * SpawnPointAimDirectionDistance);
                return true;
            }

            // Aims at the target view's pivot rather than the entity position. This needs
            // visibilityMember and a valid PivotIndex on the target.
            var entityToTargetAimPosition =
                entityToTarget.visibilityMember.view.Pivots[target.PivotIndex].pivot.position;
            if (!TryGetSpawnPointForAimPosition(
                    entityToTargetAimPosition,
                    projectileSpawnPoints,
                    projectileNumber,
                    out var spawnPoint))
            {
                return false;
            }

            // Copies the entry into the shared reused component.
            _reusableAimTargetComponent.id = target.Id;
            _reusableAimTargetComponent.aimZone = target.Zone;
            _reusableAimTargetComponent.aimPointIndex = target.PivotIndex;

            spawnInfo.spawnPoint = spawnPoint;
            spawnInfo.aimPoint = entityToTargetAimPosition;
            spawnInfo.aimTarget = Maybe.Some(_reusableAimTargetComponent);
            return true;
        }

        private bool TryResolveSingleTargetSpawnInfo(Contexts contexts,
            ClientEntity weapon, ProjectileSpawnPoints spawnPoints,
            uint projectileNumber, ref ProjectileSpawnInfo spawnInfo)
        {
            // The aim target is captured first so that both the aim-point branch and the target
            // branch pass it on.
            var aimTarget = weapon.hasAimTarget ? Maybe.Some(weapon.aimTarget) : Maybe<AimTargetComponent>.None;
            // An explicit aim point wins over the aim target, but the target is still reported in
            // spawnInfo.
            if (weapon.hasAimPoint)
            {
                var position = weapon.aimPoint.value;
                if (!TryGetSpawnPointForAimPosition(position, spawnPoints,
                        projectileNumber, out var spawnPoint))
                {
                    return false;
                }

                spawnInfo.spawnPoint = spawnPoint;
                spawnInfo.aimPoint = position;
                spawnInfo.aimTarget = aimTarget;
                return true;
            }

            // With neither an aim point nor a target, the shot goes straight ahead from an
            // unrestricted point.
            if (!aimTarget.TryGet(out var aimTargetComponent))
            {
                if (spawnPoints.NotRestricted.Count == 0)
                {
                    return false;
                }

                var spawnPoint = GetSpawnPoint(spawnPoints.NotRestricted, projectileNumber);
                spawnInfo.spawnPoint = spawnPoint;
                spawnInfo.aimTarget = Maybe<AimTargetComponent>.None;
                spawnInfo.aimPoint = spawnPoint.Position + (spawnPoint.Direction.normalized * SpawnPointAimDirectionDistance);
                return true;
            }

            // A target that is gone, dead or without a position is dropped, and the shot goes
            // straight ahead.
            var entityToTarget = contexts.client.GetEntityWithEntityIdentity(aimTargetComponent.id);
            if (entityToTarget == null || entityToTarget.hasDead || !entityToTarget.hasPosition)
            {
                if (spawnPoints.NotRestricted.Count == 0)
                {
                    return false;
                }

                var spawnPoint = GetSpawnPoint(spawnPoints.NotRestricted, projectileNumber);
                spawnInfo.spawnPoint = spawnPoint;
                spawnInfo.aimTarget = Maybe<AimTargetComponent>.None;
                spawnInfo.aimPoint = spawnPoint.Position + (spawnPoint.Direction.normalized * SpawnPointAimDirectionDistance);
                return true;
            }

            // This path aims at the entity's position, whereas the multiple-target path aims at a
            // view pivot.
            var entityToTargetPosition = entityToTarget.position.value;
            if (!TryGetSpawnPointForAimPosition(
                    entityToTargetPosition,
                    spawnPoints,
                    projectileNumber,
                    out var regularSpawnPoint))
            {
                return false;
            }

            spawnInfo.spawnPoint = regularSpawnPoint;
            spawnInfo.aimTarget = aimTarget;
            spawnInfo.aimPoint = entityToTargetPosition;
            return true;
        }

        private static ProjectileSpawnPoint GetSpawnPoint(IReadOnlyList<ProjectileSpawnPoint> spawnPoints,
            uint projectileNumber)
        {
            // Round-robin pick: with 5 points, projectile 12 gets index 2. Every caller checks
            // that Count is greater than zero first, since zero would divide by zero.
            var spawnPointIndex = (int)projectileNumber % spawnPoints.Count;
            return spawnPoints[spawnPointIndex];
        }

        /// <summary>
        /// Round-robin over the unrestricted points and the restricted points whose restrictions
        /// let a projectile fly to the aim position. False when no point qualifies.
        /// </summary>
        private bool TryGetSpawnPointForAimPosition(Vector3 aimPosition, ProjectileSpawnPoints spawnPoints,
            uint projectileNumber, out ProjectileSpawnPoint spawnPoint)
        {
            // Unrestricted points go in first, then the restricted points that pass, so indices
            // depend on which restricted points qualify for this aim position.
            _reusableSpawnPoints.Clear();
            foreach (var notRestricted in spawnPoints.NotRestricted)
            {
                _reusableSpawnPoints.AddEntry(notRestricted);
            }

            foreach (var restricted in spawnPoints.Restricted)
            {
                // A restricted point whose restrictions value is absent counts as usable.
                if (!restricted.Restrictions.TryGet(out var restrictions)
                    || restrictions.IsCanSpawnProjectileToPoint(aimPosition))
                {
                    _reusableSpawnPoints.AddEntry(restricted);
                }
            }

            if (_reusableSpawnPoints.count == 0)
            {
                spawnPoint = default;
                return false;
            }

            // The modulo is taken in uint before the cast. With 3 candidates, projectile 10 picks
            // index 1.
            spawnPoint = _reusableSpawnPoints.Get((int)(projectileNumber % (uint)_reusableSpawnPoints.count));
            return true;
        }
    }
}
