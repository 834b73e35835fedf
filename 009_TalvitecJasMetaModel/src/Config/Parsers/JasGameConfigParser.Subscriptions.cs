using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Config.Parsers
{
    public partial class JasGameConfigParser
    {
        /// <summary>
        /// Cross-checks subscriptions and weekly calendars: a calendar bonus must name a calendar
        /// (ignoring case), and a calendar that needs a subscription tier must have a subscription
        /// of that tier. Each miss adds its own error.
        /// </summary>
        private static bool CheckSubscriptions(ref List<Error> errors, SubscriptionsCollection subscriptions,
            IReadOnlyList<WeeklyCalendarDescription> weeklyCalendars)
        {
            var res = true;
            foreach (var subscription in subscriptions.Entries)
            {
                foreach (var bonus in subscription.Bonuses.OfType<AdditionalWeeklyCalendarBonus>())
                {
                    if (weeklyCalendars.Any(c => c.Id.Equals(bonus.CalendarId, StringComparison.OrdinalIgnoreCase)))
                        continue;

                    res = false;
                    errors ??= new List<Error>();
                    errors.Add(new Error($"Blueprint(id={subscription.Id})", "", $"Weekly calendar not found: {bonus.CalendarId}"));
                }
            }

            foreach (var calendar in weeklyCalendars)
            {
                if (!calendar.SubscriptionTier.TryGet(out var tier) || subscriptions.FindByTier(tier).HasValue)
                    continue;

                res = false;
                errors ??= new List<Error>();
                errors.Add(new Error($"Blueprint(id={calendar.Id})", "", $"No subscription of tier {tier}"));
            }

            return res;
        }
    }
}
