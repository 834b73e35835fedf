/*
 * Exposes the Zenject-injected calendar notifications helper through one property.
 */
using Talvitec.Jas.Client.WeeklyCalendar;
using Zenject;

namespace Talvitec.Jas.Client.UI.Notifications
{
    public sealed class NotificationsHelper
    {
        [field: Inject] public CalendarNotificationsHelper Calendar { get; }
    }
}
