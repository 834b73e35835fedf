/*
 * Remembers, per calendar id, when the player last opened a weekly calendar, saving the visit time
 * as tick text in PlayerPrefs. A calendar counts as visited only if that saved time falls inside
 * its current time frame, so each new frame resets it. Marking a visit raises OnCalendarVisited
 * after the write, so listeners reading visit state already see the new value.
 */
using System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Jas.Shared.Extensions;
using UnityEngine;

namespace Talvitec.Jas.Client.WeeklyCalendar
{
    public sealed class VisitedCalendarsStorage
    {
        private const string KeyPrefix = "WeeklyCalendar.LastVisitDate_";

        private readonly IDateTimeProvider _dateTimeProvider;

        public GameEvent<GameEventArgs> OnCalendarVisited { get; } = new GameEvent<GameEventArgs>();

        public VisitedCalendarsStorage(IDateTimeProvider dateTimeProvider)
        {
            _dateTimeProvider = dateTimeProvider;
        }

        public bool WasCalendarVisited(string id, PlayerWeeklyCalendar calendar)
        {
            var key = $"{KeyPrefix}{id}";
            // A missing key yields an empty string, which means never visited.
            var value = PlayerPrefs.GetString(key, string.Empty);

            if (value.IsNullOrEmpty())
            {
                return false;
            }

            // Saved text must be a tick count written by MarkCalendarVisited; any other text makes
            // long.Parse throw.
            var lastVisitedTimeFrame = new DateTime(long.Parse(value));
            // Current frame start is the next start minus the frame length: with a 7-day frame and
            // next start at T, the current frame began at T−7d, so any visit at or after that
            // counts.
            var currentTimeFrame = calendar.NextTimeFrameStartedAt - calendar.Description.TimeFrame;
            
            return lastVisitedTimeFrame >= currentTimeFrame;
        }

        public void MarkCalendarVisited(string id)
        {
            var key = $"{KeyPrefix}{id}";
            var value = _dateTimeProvider.Now.Ticks.ToString();
            
            PlayerPrefs.SetString(key, value);
            OnCalendarVisited.Dispatch(this, GameEventArgs.Empty);
        }
    }
}
