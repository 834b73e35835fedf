/*
 * Client-only request component carrying the identity of a transport-mode ability entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    [Client]
    public class ClientTransportModeInitAbilityRequestComponent : IComponent
    {
        public CcgEntityId abilityEntityId;
    }
}
