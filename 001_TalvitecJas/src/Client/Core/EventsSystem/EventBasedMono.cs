/*
 * MonoBehaviour counterpart of EventBased: game event and notifier property subscriptions go to
 * SubscribeAggregator, while UnityEvent listeners go to a separate UnityEventAggregator.
 * UnsubscribeEvent releases both, so one call drops every subscription made through these methods.
 */
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;
using UnityEngine.Events;

namespace Talvitec.Jas.Client.Core.EventsSystem
{
    public class EventBasedMono : MonoBehaviour
    {
	    #region Fields

        protected readonly SubscribeAggregator SubscribeAggregator = new SubscribeAggregator();
		
        private readonly UnityEventAggregator _unityEventAggregator = new UnityEventAggregator();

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
                // Runs the handler once immediately with the property's current value; the sender
                // passed is this component, not the property.
                handler(this, new GenericEventArg<TEventArgs>(property.Value));
            }
        }
        
        protected void ListenEvent<TEventArgs>(IGameEvent<TEventArgs> sourceEvent, IGameEvent<TEventArgs> repeaterEvent) where TEventArgs : IEventArgs
	    {
	       ListenEvent(sourceEvent, repeaterEvent.Dispatch);
	    }
	    
	    protected void ListenEvent(UnityEvent unityEvent, MessageHandler<GameEventArgs> handler)
		{
			_unityEventAggregator.ListenEvent(unityEvent, handler);
		}
		
	    protected void ListenEvent(UnityEvent unityEvent, IGameEvent<GameEventArgs> repeaterEvent)
        {
	        // Passes repeaterEvent.Dispatch as the handler, so each time the UnityEvent fires the
	        // repeater dispatches.
	        _unityEventAggregator.ListenEvent(unityEvent, repeaterEvent.Dispatch);
        }

        protected void UnsubscribeEvent()
	    {
            SubscribeAggregator.Unsubscribe();
            _unityEventAggregator.Unsubscribe();
	    }
        #endregion
    }
}
