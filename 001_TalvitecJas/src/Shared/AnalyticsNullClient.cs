/*
 * Analytics client that accepts every call and records nothing. The property setters and Flush are
 * empty. CreateEvent returns one shared builder whose setters return the builder itself and whose
 * Complete discards the event, so chained calls still work.
 */
using System;
using Talvitec.Analytics.Client;

namespace Talvitec.Jas.Shared
{
    public class AnalyticsNullClient : IAnalyticsClient
    {
        public void SetGlobalProperty(string name, int value)
        {
        }

        public void SetGlobalProperty(string name, bool value)
        {
        }

        public void SetGlobalProperty(string name, double value)
        {
        }

        public void SetGlobalProperty(string name, string value)
        {
        }

        public void SetGlobalProperty(string name, DateTime value)
        {
        }

        public IAnalyticsEventBuilder CreateEvent(string eventName)
        {
            return EventBuilder.Instance;
        }

        public void Flush()
        {
        }

        private class EventBuilder : IAnalyticsEventBuilder
        {
            /// <summary>
            /// One instance serves every CreateEvent call. Name and CreatedAt are fixed
            /// placeholders, not the requested name or time.
            /// </summary>
            public static readonly EventBuilder Instance = new EventBuilder();

            public string Name { get; } = "(null)";
            public DateTime CreatedAt { get; } = DateTime.MinValue;

            public IAnalyticsEventBuilder Set(string name, int value) { return this; }
            public IAnalyticsEventBuilder Set(string name, bool value) { return this; }
            public IAnalyticsEventBuilder Set(string name, double value) { return this; }
            public IAnalyticsEventBuilder Set(string name, string value) { return this; }
            public IAnalyticsEventBuilder Set(string name, DateTime value) { return this; }

            public void Complete()
            {
            }
        }
    }
}
