/*
 * Generic base for reactive network systems that each handle one message type. It collects network
 * entities when a NetworkMessage component is added, keeps those whose message is a TMessage, and
 * passes each one to Handle. Subclasses override either Handle overload: the two-argument form
 * forwards to the message-only form, which does nothing by default. The typed game context is
 * resolved once in the constructor.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems
{
    public abstract class NetworkMessageHandlerBase<TContext, TEntity, TMessage> : ReactiveSystem<NetworkEntity>
        where TContext : IContext<TEntity>
        where TEntity : class, IEntity
        where TMessage : INetworkMessage
    {
        protected readonly ILog Log;

        protected readonly Contexts Contexts;
        protected readonly TContext Context;

        protected bool disabled;

        protected NetworkMessageHandlerBase(Contexts contexts) : base(contexts.network)
        {
            // GetType gives the concrete subclass, so log lines carry the handler's own name.
            Log = LogManager.CreateLog(GetType());
            Contexts = contexts;
            Context = ResolveContext(contexts);
        }
        
        protected override ICollector<NetworkEntity> GetTrigger(IContext<NetworkEntity> context)
        {
            return context.CreateCollector(NetworkMatcher.NetworkMessage);
        }
        
        protected override bool Filter(NetworkEntity entity)
        {
            return entity.hasNetworkMessage && entity.networkMessage.Message is TMessage;
        }

        protected override void Execute(List<NetworkEntity> entities)
        {
            // While disabled, the collected batch is dropped rather than kept, because the
            // reactive system empties its collector before calling Execute.
            if (disabled)
                return;

            foreach (NetworkEntity entity in entities)
            {
                NetworkMessageComponent networkMessage = entity.networkMessage;
                Handle(entity, (TMessage) networkMessage.Message);
            }
        }

        protected virtual void Handle(NetworkEntity networkEntity, TMessage message)
        {
            Handle(message);
        }
        
        protected virtual void Handle(TMessage message) { }

        private static TContext ResolveContext(Contexts contexts)
        {
            // Only an exact match against the client, server or meta context class works. An
            // interface type or any other TContext ends in JasException, and the cast goes through
            // object because a generic type cannot be cast directly.
            if (typeof(TContext) == contexts.client.GetType())
                return (TContext) (object) contexts.client;
            if (typeof(TContext) == contexts.server.GetType())
                return (TContext) (object) contexts.server;
            if (typeof(TContext) == contexts.meta.GetType())
                return (TContext) (object) contexts.meta;

            throw new JasException($"Unexpected context: {typeof(TContext)}");
        }
    }
}
