/*
 * Server-only mobility perk data: the speed factor applied to the entity and the lifetime given to
 * that factor.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.MobilityPerk
{
    /// <inheritdoc cref="Entitas.IComponent" />
    [Server]
    public class MobilityPerkDescriptionComponent : Entitas.IComponent
    {
        public float speedBoost;
        public float duration;
    }
}
