/*
 * Pairs a handler delegate with an integer priority that defaults to zero and only subclasses can
 * change.
 */
using System;

namespace Talvitec.Jas.Client.Core.EventsSystem
{
    public class HandlerEntry
    {
        public HandlerEntry(Delegate handler, int priority = 0)
        {
            Handler = handler;
            Priority = priority;
        }

        public Delegate Handler { get; }

        public int Priority { get; protected set; }
    }
}
