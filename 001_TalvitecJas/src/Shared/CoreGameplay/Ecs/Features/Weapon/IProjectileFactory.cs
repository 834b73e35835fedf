/*
 * Builds projectile models and muzzle effects for weapons.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public interface IProjectileFactory {
        /// <summary>
        /// Builds one projectile model from a shot's context: id factories, the random service,
        /// owner, character and weapon ids, the weapon's balance and spawn info. The number,
        /// shootFrame and clientFrame values are unsigned and passed in by the caller.
        /// </summary>
        ProjectileModel CreateProjectile(
            Contexts contexts,
            JasGameConfig gameConfig, 
            ProjectileIdFactory projectileIdFactory,
            EffectIdFactory effectIdFactory,
            IRandomService randomService,
            CcgActorId ownerId,
            CcgEntityId characterId,
            CcgEntityId weaponId, 
            WeaponBalanceComponent weaponBalance,
            ProjectileSpawnInfo spawnInfo,
            uint number,
            uint shootFrame,
            uint clientFrame);

        /// <summary>
        /// Creates the muzzle effect for a projectile spawner entity, drawing effect ids from an
        /// effect id factory.
        /// </summary>
        void CreateMuzzle(
            Contexts contexts,
            ClientEntity projectileSpawner,
            EffectIdFactory effectIdFactory);
    }
}
