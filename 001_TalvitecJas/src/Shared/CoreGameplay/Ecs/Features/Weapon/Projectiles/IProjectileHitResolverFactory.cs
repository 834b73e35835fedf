/*
 * Attaches a projectile hit resolver to a projectile client entity.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public interface IProjectileHitResolverFactory {
        void ApplyProjectileHitResolver(Contexts contexts, ClientEntity projectile);
    }
}
