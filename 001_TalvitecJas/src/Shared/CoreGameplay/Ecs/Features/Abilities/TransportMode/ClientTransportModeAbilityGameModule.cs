/*
 * Wires the client-side transport-mode ability into the game builder. Two init systems prepare
 * abilities. Three exec systems then run in the order listed: handling activation, checking
 * whether the ability must break, and handling deactivation.
 */
using Talvitec.Jas.Client.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public static class ClientTransportModeAbilityGameModule
    {
        public static void Init(Contexts contexts, ClientGameBuilder gameBuilder)
        {
            gameBuilder.AddInitAbilitySystem(new ClientTransportModeInitAbilitySystem(contexts));
            gameBuilder.AddInitAbilitySystem(new ClientTransportModeScheduleInitAbilitySystem(contexts));
            gameBuilder.AddExecAbilitySystem(new ClientTransportModeAbilityOnActivateSystem(contexts));
            gameBuilder.AddExecAbilitySystem(new ClientTransportModeBreakSystem(contexts));
            gameBuilder.AddExecAbilitySystem(new ClientTransportModeAbilityOnDeactivateSystem(contexts));
        }
    }
}
