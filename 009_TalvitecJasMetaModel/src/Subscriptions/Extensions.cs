/*
 * Query helpers over a subscription's bonus list. Each helper filters by concrete bonus type with
 * OfType, so entries of any other type, including UnknownSubscriptionBonus, never affect the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public static class Extensions
    {
        public static bool HasWeeklyCalendarAccess(this IReadOnlyList<ISubscriptionBonus> bonuses, string weeklyCalendarId)
        {
            // True when at least one calendar bonus has a matching id; an empty list or a list
            // with no calendar bonuses gives false.
            return bonuses.OfType<AdditionalWeeklyCalendarBonus>()
                .Any(b => b.CalendarId.Equals(weeklyCalendarId, StringComparison.OrdinalIgnoreCase));
        }

        public static bool HasContinuousWeeklyCalendar(this IReadOnlyList<ISubscriptionBonus> bonuses)
        {
            return bonuses.OfType<ContinuousWeeklyCalendar>().Any();
        }

        public static bool HasAdditionalQuests(this IReadOnlyList<ISubscriptionBonus> bonuses)
        {
            return bonuses.OfType<AdditionalQuestsBonus>().Any();
        }

        public static bool HasRentContent(this IReadOnlyList<ISubscriptionBonus> bonuses, out int limit)
        {
            // Only the first RentContentBonus in list order counts, and later ones are ignored.
            // With none present the result is false and limit is 0.
            var bonus = bonuses.OfType<RentContentBonus>().FirstOrDefault();
            if (bonus is null)
            {
                limit = 0;
                return false;
            }
            
            limit = bonus.Limit;
            return true;
        }
    }
}
