/*
 * Schedules generation a fixed TimeSpan after the previous one.
 */
using System;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Quests.Schedule
{
    public class RelativePeriodSchedule : ISchedule
    {
        public readonly TimeSpan Period;

        public RelativePeriodSchedule(TimeSpan period)
        {
            Period = period;
        }

        public bool IsGenerationTime(DateTime now, Maybe<DateTime> lastGenerationAt)
        {
            // A schedule that has never run is due at once; otherwise it is due once a full period
            // has passed since the last run.
            if (!lastGenerationAt.TryGet(out var lastGenerateTime))
            {
                return true;
            }

            return lastGenerateTime + Period <= now;
        }

        public Maybe<DateTime> NextGeneration(DateTime now, Maybe<DateTime> lastGenerationAt)
        {
            if (!lastGenerationAt.TryGet(out var lastGenerateTime))
            {
                return Maybe.Some(now + Period);
            }

            var nextGeneration = lastGenerateTime + Period;
            // When the schedule is overdue, the next time restarts from now instead of the missed
            // slot: with a one hour period and a last run at 10:00, now 10:30 gives 11:00, but now
            // 12:00 gives 13:00.
            if (now > nextGeneration)
            {
                return Maybe.Some(now + Period);
            }

            return Maybe.Some(nextGeneration);
        }

        /// <summary>
        /// A period of up to one day reports QuestType.Daily; any longer period reports Weekly.
        /// </summary>
        public QuestType QuestType => Period <= TimeSpan.FromDays(1) ? QuestType.Daily : QuestType.Weekly;
    }
}
