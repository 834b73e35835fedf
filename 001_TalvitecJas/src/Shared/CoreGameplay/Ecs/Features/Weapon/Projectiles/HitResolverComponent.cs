/*
 * Holds the strategy object that resolves a projectile's hits, such as the shared point or area
 * resolver.
 */
#pragma warning disable CS8618
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Client]
    public class HitResolverComponent : IComponent {
        public IProjectileHitResolver Value;
    }
}
