/*
 * Reports a projectile's life-cycle progress as a float.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public interface IProjectileLifeCycle {
        float Progress(ClientEntity projectile);
    }
}
