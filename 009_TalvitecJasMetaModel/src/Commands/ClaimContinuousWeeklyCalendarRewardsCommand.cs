/*
 * Command naming, by string id, the calendar whose rewards are claimed.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class ClaimContinuousWeeklyCalendarRewardsCommand : ICommand
    {
        public string CalendarId { get; set; }
    }
}
