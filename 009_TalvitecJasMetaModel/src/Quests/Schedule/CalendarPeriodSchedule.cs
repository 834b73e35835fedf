/*
 * Schedules generation at calendar boundaries: the next midnight, the next Monday midnight, or the
 * first of the next month.
 */
using System;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Quests.Schedule
{
    public class CalendarPeriodSchedule : ISchedule
    {
        public readonly CalendarPeriod Period;

        public CalendarPeriodSchedule(CalendarPeriod period)
        {
            Period = period;
        }

        public bool IsGenerationTime(DateTime now, Maybe<DateTime> lastGenerationAt)
        {
            if (!lastGenerationAt.TryGet(out var lastGenerationTime))
            {
                return true;
            }
            // A first run is due at once; after that, generation is due once the boundary
            // following the last run is reached.
            return GetNextTime(lastGenerationTime) <= now;
        }

        public Maybe<DateTime> NextGeneration(DateTime now, Maybe<DateTime> lastGenerationAt)
        {
            // Unlike IsGenerationTime, this ignores the last generation and counts only from now.
            return Maybe.Some(GetNextTime(now));
        }

        /// <summary>
        /// Only Daily maps to Daily quests; Weekly and Monthly both report Weekly.
        /// </summary>
        public QuestType QuestType =>
            Period == CalendarPeriod.Daily ? QuestType.Daily : QuestType.Weekly;

        private DateTime GetNextTime(DateTime from)
        {
            var fromDate = from.Date;
            // For Weekly, the day count runs from 1 to 7 and always lands on the following Monday:
            // Sunday (0) gives (1+6)%7+1 = 1, Wednesday (3) gives 5, and Monday (1) gives 7.
            return Period switch
            {
                CalendarPeriod.Daily => fromDate.AddDays(1),
                CalendarPeriod.Weekly => fromDate.AddDays((1 - (int) from.DayOfWeek + 6) % 7 + 1),
                CalendarPeriod.Monthly => new DateTime(from.Year, from.Month, 1).AddMonths(1),
                _ => throw new ArgumentOutOfRangeException(nameof(Period), "Unsupported period value: " + Period.ToString())
            };
        }
    }
}
