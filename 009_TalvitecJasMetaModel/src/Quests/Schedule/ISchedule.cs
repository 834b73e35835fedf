/*
 * Calendar periods, plus a schedule that decides, from the current time and an optional last
 * generation time, whether to generate now and when generation comes next.
 */
using System;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Quests.Schedule
{
    public enum CalendarPeriod
    {
        Daily,
        Weekly,
        Monthly,
    }

    public interface ISchedule
    {
        bool IsGenerationTime(DateTime now, Maybe<DateTime> lastGenerationAt);

        Maybe<DateTime> NextGeneration(DateTime now, Maybe<DateTime> lastGenerationAt);

        QuestType QuestType { get; }
    }
}
