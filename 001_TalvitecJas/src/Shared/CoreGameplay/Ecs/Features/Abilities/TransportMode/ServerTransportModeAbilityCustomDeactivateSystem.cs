/*
 * Handles a client's request to stop transport mode on the server by finding the ability entity
 * named in the message, checking that it may be stopped, and then requesting an interrupted
 * deactivation.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ServerTransportModeAbilityCustomDeactivateSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, StopTransportModeAbilityRPC>
    {
        private readonly Contexts _contexts;

        public ServerTransportModeAbilityCustomDeactivateSystem(Contexts contexts)
            : base(contexts)
        {
            _contexts = contexts;
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, StopTransportModeAbilityRPC message)
        {
            var abilityEntityId = message.EntityId;
            var abilityActivationNumber = message.ActivationNumber;
            
            var ability = _contexts.server.GetEntityWithEntityIdentity(CcgEntityId.ValueOf(abilityEntityId));

            // All checks must pass. The sender's actor must control the ability, and the ability
            // must be active with activation data. A message whose activation number is older is
            // dropped, so with current activation 5 a request carrying 4 is ignored, while 5 or
            // more proceeds.
            if (ability == null
                || !ability.ControlledBy(_contexts.GetPlayerActor(playerId).GetActorId())
                || !ability.isActive
                || !ability.hasActivation
                || ability.activation.activationNumber.value > abilityActivationNumber)
            {
                return;
            }

            ability.RequestInternalDeactivation(DeactivationReason.Interrupted);
        }
    }
}
