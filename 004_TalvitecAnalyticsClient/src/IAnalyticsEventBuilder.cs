/*
 * Fluent contract for filling one event: each Set returns the builder for chaining, and Complete
 * hands the finished event to storage, after which no further changes are accepted.
 */
using System;

namespace Talvitec.Analytics.Client
{
    public interface IAnalyticsEventBuilder
    {
        string Name { get; }
        
        DateTime CreatedAt { get; }
        
        IAnalyticsEventBuilder Set(string name, int value);
        
        IAnalyticsEventBuilder Set(string name, bool value);
        
        IAnalyticsEventBuilder Set(string name, double value);
        
        IAnalyticsEventBuilder Set(string name, string value);
        
        IAnalyticsEventBuilder Set(string name, DateTime value);

        void Complete();
    }
}
