/*
 * Yield instruction that waits for all of several game events. It holds one WaitForGameEvent per
 * event and ends the wait only when every one of them has been dispatched at least once. Each
 * inner instruction subscribes when it is created, so dispatches made before the coroutine yields
 * count.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation
{
    public class WaitForGameEvents<TGameEventArgs> : CustomYieldInstruction
        where TGameEventArgs : GameEventArgs
    {
        private List<WaitForGameEvent<TGameEventArgs>> _events;

        /// <summary>
        /// Adding an event after the others have fired makes keepWaiting true again until the new
        /// one fires.
        /// </summary>
        public void AddEvent(IGameEvent<TGameEventArgs> gameEvent)
        {
            _events.Add(new WaitForGameEvent<TGameEventArgs>(gameEvent));
        }

        private void Init(IEnumerable<IGameEvent<TGameEventArgs>> events)
        {
            _events = new List<WaitForGameEvent<TGameEventArgs>>();
            if (events != null)
            {
                foreach (IGameEvent<TGameEventArgs> gameEvent in events)
                {
                    AddEvent(gameEvent);
                }
            }
        }

        /// <summary>
        /// True for an empty list, so an instruction built with no events, or with a null sequence,
        /// does not wait at all.
        /// </summary>
        private bool AllDispatched
        {
            get
            {
                foreach (WaitForGameEvent<TGameEventArgs> waitForGameEvent in _events)
                {
                    if (!waitForGameEvent.Dispatched)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public override bool keepWaiting => !AllDispatched;

        public WaitForGameEvents(IEnumerable<IGameEvent<TGameEventArgs>> events)
        {
            Init(events);
        }

        /// <summary>
        /// The event is wrapped in a one-element array; a null event here reaches WaitForGameEvent,
        /// which throws.
        /// </summary>
        public WaitForGameEvents(IGameEvent<TGameEventArgs> gameEvent) :
            this(new IGameEvent<TGameEventArgs>[] {gameEvent})
        {
        }

        public WaitForGameEvents() => Init(null);
    }
}
