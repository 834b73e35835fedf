/*
 * Records every subscription it makes so that one Unsubscribe call can undo them all. Game event
 * handlers are kept per event in _eventSubscriptions and removed through the event's
 * RemoveSubscription. Other sources such as buttons are kept per container in
 * _notifyContainerSubscriptions as pairs of an undo action and the handler, so removing one just
 * runs its stored action. Convenience overloads can call the handler once right after subscribing,
 * with a default or current value. Redispatch forwards one event into another.
 */
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.EventsSystem.Exceptions;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.EventsSystem
{
    public class SubscribeAggregator
    {
        /// <summary>
        /// A handler subscribed twice to the same event is listed twice, one entry per ListenEvent
        /// call.
        /// </summary>
        private readonly Dictionary<IGameEvent, List<Delegate>>
            _eventSubscriptions;
        
        /// <summary>
        /// Keyed by container object; each pair holds the action that removes the listener and the
        /// handler it was made for, which is used only to match removals.
        /// </summary>
        private readonly
            Dictionary<object, List<KeyValuePair<Action,
                Delegate>>>
            _notifyContainerSubscriptions;

        public SubscribeAggregator()
        {
            _eventSubscriptions =
                new
                    Dictionary<IGameEvent, List<Delegate>>();
            _notifyContainerSubscriptions =
                new
                    Dictionary<object, List<KeyValuePair<Action,
                        Delegate>>>();
        }

        public void ListenEvent<TEventArgs>(IGameEvent<TEventArgs> messageEvent,
            MessageHandler<TEventArgs> handler)
            where TEventArgs : IEventArgs
        {
            messageEvent.AddSubscription(handler);

            if (!_eventSubscriptions.ContainsKey(messageEvent))
            {
                _eventSubscriptions.Add(messageEvent, new List<Delegate>());
            }

            _eventSubscriptions[messageEvent].Add(handler);
        }

        public void ListenEvent<TEventArgs>(IGameEvent<TEventArgs> messageEvent,
            MessageHandler<TEventArgs> handler,
            TEventArgs defaultValue)
            where TEventArgs : IEventArgs
        {
            ListenEvent(messageEvent, handler);
            // Called directly, once, with the aggregator as sender; this call does not go through
            // the event.
            handler.Invoke(this, defaultValue);
        }

        public void ListenEvent<TEventArgs>(NotifierProperty<TEventArgs> property,
            MessageHandler<GenericEventArg<TEventArgs>> handler, bool invokeAfterSubsribe = false)
        {
            ListenEvent(property.OnValueChanged, handler);
            if (invokeAfterSubsribe)
            {
                // Here the property is the sender, while the protected INotifierProperty overload
                // below passes the aggregator instead.
                handler.Invoke(property, new (property.Value));
            }
        }
        
        public void UnsubscribeEvent<TEventArgs>(NotifierProperty<TEventArgs> property,
            MessageHandler<GenericEventArg<TEventArgs>> handler)
        {
            UnsubscribeEvent(property.OnValueChanged, handler);
        }

        /// <summary>
        /// Registers the repeater's Dispatch as the handler, so each source dispatch is forwarded
        /// with whatever sender and args the source passes; Unsubscribe removes it.
        /// </summary>
        public void Redispatch<TEventArgs>(IGameEvent<TEventArgs> eventSourse, IGameEvent<TEventArgs> eventRepeater)
            where TEventArgs : IEventArgs
        {
            ListenEvent(eventSourse, eventRepeater.Dispatch);
        }

        public void ListenEvent(Button button, UnityAction handler, bool invokeAfterSubscribe = false)
        {
            button.onClick.AddListener(handler);

            // The local function captures button and handler, giving a removal action that needs
            // no later lookup.
            void UnsubscribeAction()
            {
                button.onClick.RemoveListener(handler);
            }

            AddSubscription(button, UnsubscribeAction, handler);

            if (invokeAfterSubscribe)
            {
                handler.Invoke();
            }
        }

        public void UnsubscribeEvent(Button button, UnityAction handler)
        {
            RemoveSubscription(button, handler);
        }

        private void RemoveSubscription(object notifyContainer, Delegate handler)
        {
            if (_notifyContainerSubscriptions.ContainsKey(notifyContainer))
            {
                List<KeyValuePair<Action, Delegate>> list = _notifyContainerSubscriptions[notifyContainer];

                // Walks backwards so RemoveAt does not shift entries not yet visited. Every entry
                // whose handler equals the given one has its removal action run; a null handler
                // matches nothing.
                for (int index = (list.Count - 1); index > -1; index--)
                {
                    KeyValuePair<Action, Delegate> item = list[index];

                    if (handler != null && item.Value == handler)
                    {
                        item.Key.Invoke();
                        list.RemoveAt(index);
                    }
                }
            }
        }

        private void AddSubscription(object notifyContainer, Action unsubscribeAction, Delegate handler)
        {
            if (!_notifyContainerSubscriptions.ContainsKey(notifyContainer))
            {
                _notifyContainerSubscriptions[notifyContainer] = new List<KeyValuePair<Action, Delegate>>();
            }

            KeyValuePair<Action, Delegate> subscribe = new (unsubscribeAction, handler);
            _notifyContainerSubscriptions[notifyContainer].Add(subscribe);
        }


        /// <summary>
        /// Entries match by delegate equality. Every entry equal to the handler is removed, and
        /// each match calls RemoveSubscription once.
        /// </summary>
        public void UnsubscribeEvent<TEventArgs>(IGameEvent<TEventArgs> eventInstance,
            MessageHandler<TEventArgs> handler)
            where TEventArgs : IEventArgs
        {
            if (_eventSubscriptions.ContainsKey(eventInstance))
            {
                List<Delegate> list = _eventSubscriptions[eventInstance];

                // Walks backwards for the same reason as RemoveSubscription; the event's key stays
                // in the dictionary even when its list empties.
                for (int index = (list.Count - 1); index > -1; index--)
                {
                    Delegate item = list[index];

                    if (handler != null && handler.Equals(item))
                    {
                        eventInstance.RemoveSubscription(handler);
                        list.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all event handlers, runs every stored removal action, then clears both stores,
        /// so later ListenEvent calls start from empty.
        /// </summary>
        public void Unsubscribe()
        {
            foreach (KeyValuePair<IGameEvent, List<Delegate>> item in _eventSubscriptions)
            {
                foreach (Delegate subscriber in item.Value)
                {
                    item.Key.RemoveSubscription(subscriber);
                }
            }
            foreach (KeyValuePair<object, List<KeyValuePair<Action, Delegate>>> containerSubscription in _notifyContainerSubscriptions)
            {
                foreach ((Action key, Delegate _) in containerSubscription.Value)
                {
                    key.Invoke();
                }
            }
            _notifyContainerSubscriptions.Clear();
            _eventSubscriptions.Clear();
        }

        /// <summary>
        /// Same as the public NotifierProperty overload, except that the immediate call passes the
        /// aggregator as sender.
        /// </summary>
        protected void ListenEvent<TEventArgs>(INotifierProperty<TEventArgs> property,
            MessageHandler<GenericEventArg<TEventArgs>> handler, bool invoke = false)
        {
            ListenEvent(property.OnValueChanged, handler);
            if (invoke)
            {
                handler.Invoke(this, new (property.Value));
            }
        }

        /// <summary>
        /// Protected equivalent of Redispatch, with the repeater's Dispatch as the recorded
        /// handler.
        /// </summary>
        protected void ListenEvent<TEventArgs>(IGameEvent<TEventArgs> sourceEvent,
            IGameEvent<TEventArgs> repeaterEvent) where TEventArgs : IEventArgs
        {
            ListenEvent(sourceEvent, repeaterEvent.Dispatch);
        }
    }
}
