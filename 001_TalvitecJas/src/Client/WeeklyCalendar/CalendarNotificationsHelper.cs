/*
 * Reports a calendar badge when its reward can be claimed or the calendar was never marked
 * visited; because the OR short-circuits, the visited storage is asked only when nothing is
 * claimable.
 */
using Talvitec.Jas.Client.Meta;
using Zenject;

namespace Talvitec.Jas.Client.WeeklyCalendar
{
    public sealed class CalendarNotificationsHelper
    {
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly VisitedCalendarsStorage _visitedCalendarsStorage;

        public bool HasNotification(Talvitec.Jas.Meta.Model.WeeklyCalendar.PlayerWeeklyCalendar calendar)
        {
            return _playerManager.CanClaimCalendarReward(calendar) || !_visitedCalendarsStorage.WasCalendarVisited(calendar.Id, calendar);
        }
    }
}
