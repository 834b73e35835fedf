/*
 * Client-only component recording an activation number for the transport mode ability.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    [Client]
    public class TransportModeAbilityStoppedComponent : IComponent
    {
        public uint activationNumber;
    }
}
