/*
 * Delivers a batch of completed events; in-memory storage calls it on Flush.
 */
using System.Collections.Generic;

namespace Talvitec.Analytics.Client
{
    public interface IAnalyticsEventsSender
    {
        void Send(IReadOnlyCollection<AnalyticsEvent> events);
    }
}
