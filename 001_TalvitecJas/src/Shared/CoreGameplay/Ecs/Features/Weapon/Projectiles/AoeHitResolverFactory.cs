/*
 * Prepares a projectile for area damage. One settings object, captured at construction, is
 * attached to every projectile this factory prepares.
 */
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [PublicAPI]
    public sealed class AoeHitResolverFactory : IProjectileHitResolverFactory {
        private readonly AoeDamageSettings _settings;

        public AoeHitResolverFactory(AoeDamageSettings settings) {
            _settings = settings;
        }

        public void ApplyProjectileHitResolver(Contexts contexts, ClientEntity projectile) {
            // Pairs the shared ScheduleAoeHitResolver with this factory's own settings, so
            // resolver and settings arrive on the projectile together.
            projectile.AddHitResolver(ScheduleAoeHitResolver.Instance);
            projectile.AddAoeDamage(_settings);
        }
    }
}
