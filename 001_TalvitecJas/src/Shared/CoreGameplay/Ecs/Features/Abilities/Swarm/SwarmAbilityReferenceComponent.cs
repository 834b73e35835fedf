/*
 * Links a server heal process entity to the swarm ability that SwarmServerHealProcess heals from.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    [Server]
    public class SwarmAbilityReferenceComponent : IComponent
    {
        public CcgEntityId swarmAbilityId;
    }
}
