/*
 * Client component marked obsolete that attaches a weapon description to an entity.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    [Client, System.Obsolete]
    public sealed class ProjectileAsParticleComponent : IComponent
    {
        public IWeaponDescription description;
    }
}
