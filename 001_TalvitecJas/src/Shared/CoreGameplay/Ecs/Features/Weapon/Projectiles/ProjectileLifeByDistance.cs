/*
 * Reports distance-based lifecycle progress, capped at 1.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    /// <summary>
    /// Жизненный цикл, завершающийся по дистанции
    /// </summary>
    [PublicAPI]
    public sealed class ProjectileLifeByDistance : IProjectileLifeCycle {
        public readonly float Distance;

        public ProjectileLifeByDistance(float distance) => Distance = distance;

        /// <summary>
        /// Reads TrackedValue over MaxValue from the distance lifecycle component rather than the
        /// Distance field. For example, 250 of 1000 gives 0.25, and 1500 of 1000 is capped to 1.
        /// </summary>
        public float Progress(ClientEntity projectile) {
            var lifecycle = projectile.distanceLifecycle;
            return MathF.Min(lifecycle.TrackedValue / lifecycle.MaxValue, 1f);
        }
    }
}
