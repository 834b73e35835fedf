/*
 * Forwards each AddEvent and Flush call to all wrapped storages in collection order. An exception
 * from one storage is logged and does not stop the call from reaching the storages after it.
 */
using System;
using System.Collections.Generic;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared
{
    public class CompositeAnalyticsEventStorage : IAnalyticsEventsStorage
    {
        private static readonly ILog Log = LogManager.CreateLog<CompositeAnalyticsEventStorage>();

        private readonly IReadOnlyCollection<IAnalyticsEventsStorage> _storages;

        public CompositeAnalyticsEventStorage(IReadOnlyCollection<IAnalyticsEventsStorage> storages)
        {
            _storages = storages;
        }
        
        public void AddEvent(AnalyticsEvent analyticsEvent)
        {
            foreach (IAnalyticsEventsStorage eventsStorage in _storages)
            {
                try
                {
                    eventsStorage.AddEvent(analyticsEvent);
                }
                catch (Exception e)
                {
                    // The event is not retried on the storage that threw.
                    Log.Error(e, $"Unexpected error on add event to analytics storage");
                }
            }
        }

        public void Flush()
        {
            foreach (IAnalyticsEventsStorage eventsStorage in _storages)
            {
                try
                {
                    eventsStorage.Flush();
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Unexpected error on flush analytics storage");
                }
            }
        }
    }
}
