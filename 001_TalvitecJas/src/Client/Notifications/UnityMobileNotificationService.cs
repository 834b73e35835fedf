/*
 * Notification service that filters and logs requests before forwarding them to an inner service.
 * The inner service is created in the constructor as a DumbNotificationService, whose methods do
 * nothing, and a warning is logged.
 */
using System;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.Notifications
{
    [UsedImplicitly]
    public sealed class UnityMobileNotificationService : INotificationService
    {
        private static readonly ILog Log = LogManager.CreateLog<UnityMobileNotificationService>();

        private readonly INotificationService _platformSpecificService;

        public UnityMobileNotificationService()
        {
            _platformSpecificService = new DumbNotificationService();
            Log.Warn($"No platform specific notification service found for the current platform");
        }

        public void ScheduleNotification(string notificationId, string message, DateTime timeframe)
        {
            // Requests at or before DateTime.UtcNow are logged and dropped; timeframe is compared
            // as given, without conversion.
            if (timeframe <= DateTime.UtcNow)
            {
                Log.Info($"Requested notification scheduling in the past. Aborting. " +
                         $"NotificationId: {notificationId}; Message: {message}; RequestedDate(UTC): {timeframe}; UtcNow: {DateTime.UtcNow}");
                return;
            }

            _platformSpecificService.ScheduleNotification(notificationId, message, timeframe);

            // ToLocalTime only affects the log text; the forwarded value is the original
            // timeframe.
            Log.Info($"Notification scheduled at {timeframe.ToLocalTime()} with message: '{message}'");
        }

        public void ClearAllScheduledNotifications()
        {
            _platformSpecificService.ClearAllScheduledNotifications();

            Log.Info($"All scheduled notifications are canceled");
        }

        public string GetLaunchNotificationId()
        {
            return _platformSpecificService.GetLaunchNotificationId();
        }
    }
}
