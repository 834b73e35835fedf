/*
 * Picks a projectile's spawn point by cycling through the unrestricted spawn points by projectile
 * number. It aims straight along that point's direction, with no aim target. A single stateless
 * instance is exposed.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [PublicAPI]
    public class ProjectileConfiguredDirectionsSpawnResolver : IProjectileSpawnResolver {
        private ProjectileConfiguredDirectionsSpawnResolver() { }

        public bool TryResolveSpawnInfo(Contexts contexts,
            ClientEntity shootingEntity,
            ProjectileSpawnPoints projectileSpawnPoints,
            uint projectileNumber,
            ref ProjectileSpawnInfo spawnInfo) {
            if (projectileSpawnPoints.NotRestricted.Count == 0) {
                // нет доступных spawn-point-ов
                return false;
            }

            // The number selects a point round-robin, so consecutive projectiles fan across all
            // configured points.
            var spawnPoint = GetSpawnPoint(projectileSpawnPoints.NotRestricted, projectileNumber);

            spawnInfo.spawnPoint = spawnPoint;
            spawnInfo.aimTarget = Maybe<AimTargetComponent>.None;
            // Places the aim point 1000 units along the normalized direction. The result is the
            // same whatever the length of the direction vector; for example, a direction of
            // (0,0,5) from the origin gives (0,0,1000).
            spawnInfo.aimPoint = spawnPoint.Position + (spawnPoint.Direction.normalized * SpawnPointAimDirectionDistance);
            return true;
        }

        private static ProjectileSpawnPoint GetSpawnPoint(
            IReadOnlyList<ProjectileSpawnPoint> spawnPoints,
            uint projectileNumber) {
            // Modulo wraps the index. With 3 points, projectiles 0 through 5 use points 0, 1, 2,
            // 0, 1, 2.
            return spawnPoints[(int)projectileNumber % spawnPoints.Count];
        }

        public static readonly ProjectileConfiguredDirectionsSpawnResolver Instance =
            new ProjectileConfiguredDirectionsSpawnResolver();

        private const float SpawnPointAimDirectionDistance = 1000f;
    }
}
