/*
 * Reports time-based progress as elapsed lifetime over Ttl, capped at 1.
 */
using System;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    /// <summary>
    /// Жизненный цикл, завершающийся по времени
    /// </summary>
    [PublicAPI]
    public sealed class ProjectileLifeByTime : IProjectileLifeCycle {
        public readonly float Ttl;

        public ProjectileLifeByTime(float ttl) => Ttl = ttl;

        public float Progress(ClientEntity projectile) {
            // Example: a lifetime of 1 s with Ttl 2 gives 0.5, and 3 s gives 1.
            return MathF.Min(projectile.lifeTime.value / Ttl, 1f);
        }
    }
}
