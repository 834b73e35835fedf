/*
 * Variant of WaitForGameEvent that also stops waiting once Unity's Time.time reaches a deadline
 * fixed at construction. FinishedByTimeout records which way the wait ended.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation
{
    public class WaitForGameEventWithTimeout<TGameEventArgs> : WaitForGameEvent<TGameEventArgs>
        where TGameEventArgs : GameEventArgs
    {
        private readonly float _timeEnd;

        public WaitForGameEventWithTimeout(GameEvent<TGameEventArgs> eventInstance, float timeout) :
            base(eventInstance)
        {
            _timeEnd = Time.time + timeout;
        }

        public bool FinishedByTimeout { get; private set; }

        public override bool keepWaiting
        {
            get
            {
                bool keepWaiting = base.keepWaiting;
                // The event is checked first, so a dispatch seen before this poll wins. Example:
                // built at time 10.0 with timeout 2.5, the deadline is 12.5. The first poll at or
                // after 12.5 without a dispatch sets FinishedByTimeout and unsubscribes.
                if (keepWaiting && Time.time >= _timeEnd)
                {
                    keepWaiting = false;
                    FinishedByTimeout = true;
                    ClearSubscription();
                }

                return keepWaiting;
            }
        }
    }
}
