/*
 * Converts each BossDefeatedRPC passed to Handle into a BossDefeatedEvent entity carrying the
 * killer's actor id. A message without a KillerId value produces no event.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientHandleBossDefeatedEventSystem:
        NetworkMessageHandlerBase<ClientContext, ClientEntity, BossDefeatedRPC>
    {
        public ClientHandleBossDefeatedEventSystem(Contexts contexts) : base(contexts)
        {
        }

        protected override void Handle(BossDefeatedRPC message)
        {
            // An empty KillerId is skipped silently, so no defeat event is raised for that
            // message.
            if (message.KillerId.TryGet(out var killerActorId))
            {
                Contexts.events.CreateEntity().AddBossDefeatedEvent(CcgActorId.ValueOf(killerActorId));
            }
        }
    }
}
