/*
 * Bonus naming one weekly calendar; HasWeeklyCalendarAccess matches its CalendarId against a
 * requested id, ignoring case.
 */
namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public sealed class AdditionalWeeklyCalendarBonus : ISubscriptionBonus
    {
        public readonly string CalendarId;

        public AdditionalWeeklyCalendarBonus(string calendarId)
        {
            CalendarId = calendarId;
        }
    }
}
