/*
 * Lets derived classes subscribe handlers to game events and notifier properties through one
 * shared aggregator, so that UnsubscribeEvent can later release them all through that aggregator.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.EventsSystem
{
	public class EventBased
    {
        #region Fields

        protected readonly SubscribeAggregator SubscribeAggregator = new SubscribeAggregator();

        #endregion

        #region Methods


        protected void ListenEvent<TEventArgs>(IGameEvent<TEventArgs> messageEvent,
            MessageHandler<TEventArgs> handler) where TEventArgs : IEventArgs
        {
            SubscribeAggregator.ListenEvent(messageEvent, handler);
        }

        protected void ListenEvent<TEventArgs>(INotifierProperty<TEventArgs> property,
            MessageHandler<GenericEventArg<TEventArgs>> handler, bool invoke = false)
        {
            SubscribeAggregator.ListenEvent(property.OnValueChanged, handler);
            if (invoke)
            {
                // With invoke set, the handler also runs once right away with the current value,
                // and the sender passed is this object rather than the property.
                handler(this, new GenericEventArg<TEventArgs>(property.Value));
            }
        }

        protected void ListenEvent<TEventArgs>(IGameEvent<TEventArgs> sourceEvent, IGameEvent<TEventArgs> repeaterEvent) where TEventArgs : IEventArgs
	    {
	       // The repeater's Dispatch becomes the handler, so each source dispatch is passed on
	       // with its original sender and args.
	       ListenEvent(sourceEvent, repeaterEvent.Dispatch);
	    }

        protected void UnsubscribeEvent() => SubscribeAggregator.Unsubscribe();

        #endregion
    }
}
