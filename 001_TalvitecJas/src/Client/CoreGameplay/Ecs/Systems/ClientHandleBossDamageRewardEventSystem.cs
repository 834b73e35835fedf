/*
 * Converts each BossDamageRewardRPC passed to Handle into a BossDamagedRewardEvent entity in the
 * events context, carrying a Team built from the message's TeamId.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientHandleBossDamageRewardEventSystem:
        NetworkMessageHandlerBase<ClientContext, ClientEntity, BossDamageRewardRPC>
    {
        public ClientHandleBossDamageRewardEventSystem(Contexts contexts) : base(contexts)
        {
        }

        protected override void Handle(BossDamageRewardRPC message)
        {
            // A new entity is created for each message, so two rewards in one frame yield two
            // event entities.
            Contexts.events.CreateEntity().AddBossDamagedRewardEvent(new Team(message.TeamId));
        }
    }
}
