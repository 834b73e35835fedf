using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    /// <summary>
    /// The weapon's view: it spawns projectiles and turns towards the aim point.
    /// </summary>
    public interface IWeaponViewController : IProjectileSpawner
    {
        void RemoveTargetFocus();
        void UpdateTargetFocus(Vector3 aimPoint, float deltaTime);
    }
}
