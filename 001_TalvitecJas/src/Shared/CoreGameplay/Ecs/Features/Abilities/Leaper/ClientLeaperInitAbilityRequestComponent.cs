/*
 * Client-only request naming a leaper ability entity whose mount point still has to be resolved.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    /// <inheritdoc cref="Entitas.IComponent" />
    [Client]
    public class ClientLeaperInitAbilityRequestComponent : Entitas.IComponent
    {
        public CcgEntityId abilityEntityId;
    }
}
