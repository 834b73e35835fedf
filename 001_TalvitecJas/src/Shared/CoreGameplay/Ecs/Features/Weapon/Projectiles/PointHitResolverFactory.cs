/*
 * Gives each projectile the shared PointHitResolver. Unlike the area factory, it adds no settings
 * component.
 */
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [PublicAPI]
    public sealed class PointHitResolverFactory : IProjectileHitResolverFactory {
        /// <summary>
        /// Private, so callers must use Instance, and all projectiles share one factory.
        /// </summary>
        private PointHitResolverFactory() { }

        public void ApplyProjectileHitResolver(Contexts contexts, ClientEntity projectile) {
            projectile.AddHitResolver(PointHitResolver.Instance);
        }

        public static readonly PointHitResolverFactory Instance = new PointHitResolverFactory();
    }
}
