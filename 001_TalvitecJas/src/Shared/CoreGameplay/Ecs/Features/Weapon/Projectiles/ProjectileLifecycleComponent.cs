/*
 * Stores the lifecycle strategy that reports a projectile's progress toward the end of its life,
 * by distance or by time.
 */
#pragma warning disable CS8618
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Client]
    public class ProjectileLifecycleComponent : IComponent {
        public IProjectileLifeCycle lifeCycle;
    }
}
