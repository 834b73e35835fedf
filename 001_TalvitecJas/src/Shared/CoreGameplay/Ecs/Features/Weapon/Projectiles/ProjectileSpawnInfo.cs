using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    /// <summary>
    /// Where a projectile spawns and aims: the spawn point, the aim point, and an optional aim
    /// target component.
    /// </summary>
    public struct ProjectileSpawnInfo {
        public ProjectileSpawnPoint spawnPoint;
        public Vector3 aimPoint;
        public Maybe<AimTargetComponent> aimTarget;
    }
}
