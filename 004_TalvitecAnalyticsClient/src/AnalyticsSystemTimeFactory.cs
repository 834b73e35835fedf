/*
 * Supplies the real system clock, as UTC, to the analytics client.
 */
using System;

namespace Talvitec.Analytics.Client
{
    public class AnalyticsSystemTimeFactory : IAnalyticsTimeFactory
    {
        public DateTime UtcNow()
        {
            return DateTime.UtcNow;
        }
    }
}
