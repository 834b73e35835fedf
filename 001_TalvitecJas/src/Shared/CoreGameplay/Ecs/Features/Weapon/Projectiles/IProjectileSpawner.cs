/*
 * Exposes a weapon's projectile spawn points and its muzzle mount point.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public interface IProjectileSpawner {
        ProjectileSpawnPoints ProjectileSpawnPoints { get; }
        MuzzleMountPoint MuzzleSpawnPoint { get; }
    }
}
