/*
 * Base for server handlers of a single network message type. Execute walks the network entities
 * supplied by NetworkMessageHandlerBase. For each entity it reads the message, plus the sender's
 * player id and peer from srvNetworkMessage. It then calls Handle once per entity.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server {
    public abstract class ServerNetworkMessageHandlerBase<TContext, TEntity, TMessage> : NetworkMessageHandlerBase<TContext, TEntity, TMessage>
            where TContext : IContext<TEntity>
            where TEntity : class, IEntity
            where TMessage : INetworkMessage {
        protected ServerNetworkMessageHandlerBase(Contexts contexts) : base(contexts) {
        }

        protected override void Execute(List<NetworkEntity> entities) {
            foreach (var entity in entities) {
                var message = entity.networkMessage.Message;
                var srvEntity = entity.srvNetworkMessage;
                // The cast throws if an entity carries a message of another type.
                Handle(srvEntity.PlayerId, srvEntity.Peer, (TMessage) message);
            }
        }

        protected abstract void Handle(PlayerId playerId, INetworkPeer peer, TMessage message);
    }
}
