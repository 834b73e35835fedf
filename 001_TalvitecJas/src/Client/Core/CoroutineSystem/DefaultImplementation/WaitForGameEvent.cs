/*
 * Coroutine yield instruction that keeps a coroutine waiting until a game event's first dispatch
 * and keeps that dispatch's args in Args. It subscribes as soon as it is built, so a dispatch that
 * happens before the coroutine yields still ends the wait.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation
{
    public class WaitForGameEvent<TGameEventArgs> : CustomYieldInstruction
        where TGameEventArgs : GameEventArgs
    {
        private readonly IGameEvent<TGameEventArgs> _eventInstance;

        public WaitForGameEvent(IGameEvent<TGameEventArgs> eventInstance)
        {
            if (eventInstance != null)
            {
                _eventInstance = eventInstance;
                _eventInstance.AddSubscription(HandleInvokeEvent);
                Dispatched = false;
            }
            else
            {
                throw new Exception(
                    $"Instruction: {typeof(WaitForGameEvent<TGameEventArgs>).Name}, event can not be null");
            }
        }

        protected void ClearSubscription()
        {
            _eventInstance.RemoveSubscription(HandleInvokeEvent);
        }

        /// <summary>
        /// Unsubscribes after the first dispatch, so Args keeps the first dispatch's values and
        /// later dispatches are ignored.
        /// </summary>
        private void HandleInvokeEvent(object sender, TGameEventArgs args)
        {
            Args = args;
            Dispatched = true;
            ClearSubscription();
        }

        public bool Dispatched { get; private set; }

        public TGameEventArgs Args { get; private set; }

        public override bool keepWaiting => !Dispatched;
    }
}
