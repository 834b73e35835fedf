/*
 * Marks a running client shoot process; the primary index allows one such entity per swarm id.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    [Client]
    public class SwarmClientStateComponent : IComponent
    {
        [PrimaryEntityIndex]
        public CcgEntityId swarmId;
    }
}
