/*
 * Reactive system on the events context that collects entities which gained an Rpc component. For
 * each one it sends the message reliably, recycles it, then destroys the event entity.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc
{
    public class ClientSendRpcSystem : ReactiveSystem<EventsEntity>
    {
        private readonly IClientToServerConnection _connection;
        /// <summary>
        /// Holds the sent entities so they are destroyed only after the whole batch has been sent.
        /// </summary>
        private readonly List<EventsEntity> _reusableEvents = new List<EventsEntity>();

        public ClientSendRpcSystem(Contexts contexts, IClientToServerConnection connection) : base(contexts.events)
        {
            _connection = connection;
        }

        protected override ICollector<EventsEntity> GetTrigger(IContext<EventsEntity> context)
        {
            return context.CreateCollector(EventsMatcher.Rpc);
        }

        /// <summary>
        /// Skips entities whose Rpc component was removed between collection and execution.
        /// </summary>
        protected override bool Filter(EventsEntity entity)
        {
            return entity.hasRpc;
        }

        protected override void Execute(List<EventsEntity> events)
        {
            try
            {
                foreach (var eventEntity in events)
                {
                    var message = eventEntity.rpc.message;
                    _connection.SendReliable(message);
                    // The message is recycled right after sending, while the entity's RpcComponent
                    // still refers to it until the entity is destroyed below.
                    message.Recycle();
                    _reusableEvents.Add(eventEntity);
                }
                
                // If a send throws, this loop is skipped, so no entity in the batch is destroyed,
                // and the finally block still empties the list.
                foreach (var entityEvents in _reusableEvents)
                {
                    entityEvents.Destroy();
                }
            }
            finally
            {
                _reusableEvents.Clear();
            }
        }
    }
}
