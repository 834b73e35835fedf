// Stands in for the meta server's hook that brings the player's weekly calendars up to now before each operation.
using System;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    [Hook(HookStage.BeforeOperation)]
    public sealed class WeeklyCalendarsHook : IHook
    {
        public void Handle(Context context)
        {
            foreach (var calendar in JasSession.Of(context).WeeklyCalendars)
                calendar.Update(context.Now, DateTime.MinValue);
        }
    }
}
