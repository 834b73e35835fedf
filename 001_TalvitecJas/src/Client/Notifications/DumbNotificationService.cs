/*
 * No-op notification service: scheduling and clearing do nothing, and the launch notification id
 * is always an empty string.
 */
using System;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.Notifications
{
    [UsedImplicitly]
    public sealed class DumbNotificationService : INotificationService
    {
        public void ScheduleNotification(string notificationId, string message, DateTime timeframe)
        {
        }

        public void ClearAllScheduledNotifications()
        {
        }

        public string GetLaunchNotificationId()
        {
            return string.Empty;
        }
    }
}
