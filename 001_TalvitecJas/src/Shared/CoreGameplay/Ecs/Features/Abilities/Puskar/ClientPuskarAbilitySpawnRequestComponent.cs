/*
 * Client request to finish setting up the Puskar ability entity with this id.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    [Client]
    public class ClientPuskarAbilitySpawnRequestComponent : IComponent
    {
        public CcgEntityId abilityEntityId;
    }
}
