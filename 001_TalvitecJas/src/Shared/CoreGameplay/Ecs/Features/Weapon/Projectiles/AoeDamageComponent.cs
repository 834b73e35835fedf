/*
 * Attaches area-of-effect damage settings to a client projectile; AoeHitResolverFactory adds it
 * alongside the hit resolver.
 */
#pragma warning disable CS8618
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Client]
    public class AoeDamageComponent : IComponent {
        public AoeDamageSettings Settings;
    }
}
