/*
 * Schedules a notification by id, message and DateTime, clears all scheduled notifications, and
 * returns a launch notification id as a string.
 */
using System;

namespace Talvitec.Jas.Client.Notifications
{
    public interface INotificationService
    {
        void ScheduleNotification(string notificationId, string message, DateTime timeframe);
        void ClearAllScheduledNotifications();
        string GetLaunchNotificationId();
    }
}
