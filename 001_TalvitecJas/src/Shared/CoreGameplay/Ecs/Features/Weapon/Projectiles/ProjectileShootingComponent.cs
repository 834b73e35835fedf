/*
 * Lets a projectile spawn projectiles of its own. It records the parent projectile's id, owner,
 * character and weapon, plus the trigger, aim and shot-limit settings that govern the spawned
 * shots.
 */
#pragma warning disable CS8618
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Client]
    public class ProjectileShootingComponent : IComponent {
        public uint parentProjectileId;

        public CcgActorId parentOwnerId;
        public CcgEntityId parentCharacterId;
        public CcgEntityId parentWeaponId;
        public ProjectileShootingTriggerSettings trigger;
        public ProjectileAimSettings aimSettings;
        public ProjectileShootingLimitSettings shootingLimit;
    }
}
