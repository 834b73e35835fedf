/*
 * Client-only component that attaches projectile volume settings to a projectile entity.
 */
using Entitas;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
    [Client]
    [SurviveCodeStripping, UsedImplicitly]
    public class ProjectileVolumeComponent : IComponent
    {
        public ProjectileVolumeSettings settings;
    }
}
