/*
 * Public contract of the client: typed global properties copied into every new event, event
 * creation that returns a builder, and Flush of stored events.
 */
using System;

namespace Talvitec.Analytics.Client
{
    public interface IAnalyticsClient
    {
        void SetGlobalProperty(string name, int value);
        void SetGlobalProperty(string name, bool value);
        void SetGlobalProperty(string name, double value);
        void SetGlobalProperty(string name, string value);
        void SetGlobalProperty(string name, DateTime value);

        IAnalyticsEventBuilder CreateEvent(string eventName);

        void Flush();
    }
}
