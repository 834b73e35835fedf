/*
 * Client request naming a swarm ability whose mount point still needs resolving.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    [Client]
    public class SwarmClientInitAbilityRequestComponent : IComponent
    {
        public CcgEntityId abilityEntityId;
    }
}
