/*
 * Ends the life of network message entities: for every entity holding a NetworkMessage, it
 * recycles the message, drops any server peer reference and destroys the entity. Handlers running
 * after this system in the same frame filter these entities out, since destroyed entities no
 * longer have the component.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;


namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems
{
    public class RecycleNetworkMessagesSystem : ReactiveSystem<NetworkEntity>
    {
        public RecycleNetworkMessagesSystem(Contexts contexts) : base(contexts.network)
        {
        }

        protected override ICollector<NetworkEntity> GetTrigger(IContext<NetworkEntity> context)
        {
            return context.CreateCollector(NetworkMatcher.NetworkMessage);
        }

        protected override bool Filter(NetworkEntity entity)
        {
            return entity.hasNetworkMessage;
        }

        protected override void Execute(List<NetworkEntity> messages)
        {
            foreach (NetworkEntity message in messages)
            {
                message.networkMessage.Message.Recycle();
                if (message.hasSrvNetworkMessage)
                {
                    // Clearing Peer stops the component from holding the connection object after
                    // the entity is destroyed.
                    message.srvNetworkMessage.Peer = null;
                }
                message.Destroy();
            }
        }
    }
}
