/*
 * Tries to fill spawn info for one numbered projectile of a shooting entity, returning whether it
 * succeeded.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public interface IProjectileSpawnResolver {
        bool TryResolveSpawnInfo(Contexts contexts, ClientEntity shootingEntity,
            ProjectileSpawnPoints projectileSpawnPoints, uint projectileNumber, ref ProjectileSpawnInfo spawnInfo);
    }
}
