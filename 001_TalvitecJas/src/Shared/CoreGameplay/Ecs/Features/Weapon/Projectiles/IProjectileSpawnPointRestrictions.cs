/*
 * Tells whether a projectile may spawn toward a target point.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public interface IProjectileSpawnPointRestrictions {
        bool IsCanSpawnProjectileToPoint(Vector3 targetPoint);
    }
}
