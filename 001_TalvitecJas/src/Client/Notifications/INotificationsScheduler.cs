/*
 * Exposes one parameterless call that reschedules notifications.
 */
namespace Talvitec.Jas.Client.Notifications
{
    public interface INotificationsScheduler
    {
        void RescheduleNotifications();
    }
}
