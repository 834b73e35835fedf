/*
 * Adapts parameterless UnityEvents to MessageHandler<GameEventArgs>, passing the UnityEvent as
 * sender and GameEventArgs.Empty as args. It records each wrapper so Unsubscribe can remove every
 * listener it added.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine.Events;

namespace Talvitec.Jas.Client.Core.EventsSystem
{
    public class UnityEventAggregator
    {
        private readonly Dictionary<UnityEvent, List<UnityAction>>
            _eventSubscriptions;

        public UnityEventAggregator()
        {
            _eventSubscriptions =
                new Dictionary<UnityEvent, List<UnityAction>>();
        }

        public void ListenEvent(UnityEvent unityEvent,
            MessageHandler<GameEventArgs> handler)
        {
            // A fresh wrapper is made per call, so the same handler added twice fires twice;
            // listeners can be removed only all together, through Unsubscribe.
            void HandleInvokeEvent()
            {
                handler.Invoke(unityEvent, GameEventArgs.Empty);
            }

            unityEvent.AddListener(HandleInvokeEvent);

            if (!_eventSubscriptions.ContainsKey(unityEvent))
            {
                _eventSubscriptions.Add(unityEvent, new List<UnityAction>());
            }

            _eventSubscriptions[unityEvent].Add(HandleInvokeEvent);
        }

        public void Unsubscribe()
        {
            foreach (KeyValuePair<UnityEvent, List<UnityAction>> item in
                _eventSubscriptions)
            {
                foreach (UnityAction subscriber in item.Value)
                {
                    item.Key.RemoveListener(subscriber);
                }
            }

            _eventSubscriptions.Clear();
        }
    }
}
