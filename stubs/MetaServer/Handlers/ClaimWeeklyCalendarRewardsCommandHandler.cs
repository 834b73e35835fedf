// Stands in for the meta server's handler of 009's ClaimWeeklyCalendarRewardsCommand: the calendar,
// brought up to now, grants its pending days.
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class ClaimWeeklyCalendarRewardsCommandHandler : IHandler<ClaimWeeklyCalendarRewardsCommand>
    {
        public void Handle(Context context, ClaimWeeklyCalendarRewardsCommand command)
        {
            var player = JasSession.Of(context);
            var calendar = player.WeeklyCalendars.First(c => c.Id == command.CalendarId);
            calendar.Update(context.Now, DateTime.MinValue);
            calendar.ClaimRewards(player);
        }
    }
}
