/*
 * Buffers completed events in a list under a lock and, on Flush, sends the whole buffer through
 * the sender and then empties it.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Analytics.Client.Memory
{
    public class AnalyticsInMemoryEventsStorage : IAnalyticsEventsStorage
    {
        private readonly IAnalyticsEventsSender _eventsSender;
        private readonly object _syncRoot = new object();
        private readonly List<AnalyticsEvent> _events = new List<AnalyticsEvent>();

        public AnalyticsInMemoryEventsStorage(IAnalyticsEventsSender eventsSender)
        {
            _eventsSender = eventsSender ?? throw new ArgumentNullException(nameof(eventsSender));
        }
        
        public void AddEvent(AnalyticsEvent analyticsEvent)
        {
            lock (_syncRoot)
            {
                _events.Add(analyticsEvent);
            }
        }

        public void Flush()
        {
            lock (_syncRoot)
            {
                // Send receives the live list and runs inside the lock, so AddEvent waits
                // meanwhile; if Send throws, Clear is skipped and the events are kept.
                _eventsSender.Send(_events);
                _events.Clear();
            }
        }
    }
}
