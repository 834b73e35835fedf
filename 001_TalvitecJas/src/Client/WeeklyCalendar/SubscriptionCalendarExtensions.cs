/*
 * Extension methods that read the player's weekly calendars from player state and answer questions
 * about them: when the earliest one rolls over to its next time frame, whether a calendar is
 * unlocked by the current subscription, whether any reward can be claimed, and which locked
 * calendar to offer next. Lock checks and subscription lookups use the manager's date-time
 * provider, so every answer depends on "now" at call time. Calendar priority is the integer value
 * of its subscription tier and drives the ordering in both locked-calendar searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.WeeklyCalendar
{
    public static class SubscriptionCalendarExtensions
    {
        public static IReadOnlyList<PlayerWeeklyCalendar> AllCalendars(this IPlayerManagerHighLevel playerManager)
        {
            return playerManager.PlayerState.WeeklyCalendars;
        }

        /// <summary>
        /// Returns the earliest NextTimeFrameStartedAt across all calendars; Min on an empty list
        /// throws rather than returning a default date.
        /// </summary>
        public static DateTime GetCalendarsUpdateDate(this IPlayerManagerHighLevel playerManager)
        {
            return playerManager.AllCalendars().Min(calendar => calendar.NextTimeFrameStartedAt);
        }
        
        /// <summary>
        /// Can be negative when the earliest next time frame has already started but state has not
        /// refreshed yet.
        /// </summary>
        public static TimeSpan GetTimeSpanToUpdateCalendars(this IPlayerManagerHighLevel playerManager)
        {
            return playerManager.GetCalendarsUpdateDate() - playerManager.DateTimeProvider.Now;
        }

        /// <summary>
        /// Matches ids case-insensitively; First throws when no calendar has that id, so callers
        /// must pass a known id.
        /// </summary>
        public static PlayerWeeklyCalendar GetCalendar(this IPlayerManagerHighLevel playerManager, string calendarId)
        {
            return playerManager.AllCalendars().First(calendar => calendar.Id.Equals(calendarId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A reward counts only if the calendar has one available and is also unlocked, so locked
        /// tier calendars never report claimable rewards.
        /// </summary>
        public static bool CanClaimCalendarReward(this IPlayerManagerHighLevel playerManager, PlayerWeeklyCalendar calendar)
        {
            return calendar.HasAvailableRewards && playerManager.IsCalendarUnlocked(calendar);
        }

        public static bool HasAnyCalendarReward(this IPlayerManagerHighLevel playerManager)
        {
            return playerManager.AllCalendars().Any(calendar => playerManager.CanClaimCalendarReward(calendar));
        }
        
        public static bool IsCalendarUnlocked(this IPlayerManagerHighLevel playerManager, PlayerWeeklyCalendar calendar)
        {
            // Calendars without a subscription tier are always unlocked; tiered ones need a
            // subscription active at the current time whose bonuses grant access to this calendar
            // id, and with no active subscription the result is false.
            if (calendar.Description.SubscriptionTier.HasValue)
            {
                return playerManager.PlayerState.Subscriptions
                    .GetActiveSubscription(playerManager.DateTimeProvider.Now)
                    .Map(subscription => subscription.Bonuses.HasWeeklyCalendarAccess(calendar.Id))
                    .GetOrElse(false);
            }

            return true;
        }

        public static Maybe<PlayerWeeklyCalendar> GetNextLockedCalendar(
            this IPlayerManagerHighLevel playerManager)
        {
            // Ascending priority, so the lowest-tier locked calendar is returned; untiered
            // calendars have priority 0 but are never locked, so neither search returns them.
            var orderedCalendars = playerManager.AllCalendars().OrderBy(calendar => GetCalendarPriority(calendar));
            
            foreach (var calendar in orderedCalendars)
            {
                if (playerManager.IsCalendarUnlocked(calendar) == false)
                {
                    return Maybe.Some(calendar);
                }
            }

            return Maybe<PlayerWeeklyCalendar>.None;
        }

        public static Maybe<PlayerWeeklyCalendar> GetBetterCalendar(this IPlayerManagerHighLevel playerManager)
        {
            // Same scan as GetNextLockedCalendar but descending, so the highest-tier locked
            // calendar wins; ties keep list order in both.
            var orderedCalendars = playerManager.AllCalendars().OrderByDescending(calendar => GetCalendarPriority(calendar));

            foreach (var calendar in orderedCalendars)
            {
                if (playerManager.IsCalendarUnlocked(calendar) == false)
                {
                    return Maybe.Some(calendar);
                }
            }

            return Maybe<PlayerWeeklyCalendar>.None;
        }

        public static int GetCalendarPriority(this PlayerWeeklyCalendar calendar)
        {
            return calendar.Description.SubscriptionTier
                .Map(tier => (int)tier)
                .GetOrElse(0);
        }
    }
}
