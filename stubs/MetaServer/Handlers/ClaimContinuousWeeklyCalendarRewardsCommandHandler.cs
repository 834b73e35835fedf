// Stands in for the meta server's handler of 009's ClaimContinuousWeeklyCalendarRewardsCommand: the
// calendar grants its continuous (subscription) days.
using System.Linq;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class ClaimContinuousWeeklyCalendarRewardsCommandHandler : IHandler<ClaimContinuousWeeklyCalendarRewardsCommand>
    {
        public void Handle(Context context, ClaimContinuousWeeklyCalendarRewardsCommand command)
        {
            var player = JasSession.Of(context);
            player.WeeklyCalendars.First(c => c.Id == command.CalendarId).ClaimContinuousRewards(player);
        }
    }
}
