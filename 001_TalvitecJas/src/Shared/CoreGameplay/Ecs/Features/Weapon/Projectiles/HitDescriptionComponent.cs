/*
 * Stores a projectile's hit description, which holds its hit rules and their combined mask.
 */
#pragma warning disable CS8618
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Client]
    public class HitDescriptionComponent : IComponent {
        public IHitDescription description;
    }
}
