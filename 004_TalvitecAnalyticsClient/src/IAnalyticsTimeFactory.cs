/*
 * Source of the current UTC time used to stamp new events.
 */
using System;

namespace Talvitec.Analytics.Client
{
    public interface IAnalyticsTimeFactory
    {
        DateTime UtcNow();
    }
}
