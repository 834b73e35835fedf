/*
 * Carries one completed event's name, creation time and parameters; the given dictionary is stored
 * as is, so its contents stay mutable.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Analytics.Client
{
    public class AnalyticsEvent
    {
        public readonly string Name;
        public readonly DateTime CreatedAt;
        public readonly Dictionary<string, object> Parameters;

        public AnalyticsEvent(string name, DateTime createdAt, Dictionary<string, object> parameters)
        {
            Name = name;
            CreatedAt = createdAt;
            Parameters = parameters;
        }
    }
}
