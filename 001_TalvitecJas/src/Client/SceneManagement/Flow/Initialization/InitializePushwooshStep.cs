/*
 * Startup step that configures the Pushwoosh push service and registers the device. It links the
 * push user id to the authorized player and reports an analytics event when the app was opened
 * from a notification. Registration results and incoming pushes are only logged. The step
 * completes after one frame and does not wait for registration.
 */
using System.Collections;
using JetBrains.Annotations;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Notifications;
using Talvitec.Jas.Client.Plugins.PushWoosh;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public sealed class InitializePushwooshStep : InitializeAsyncApplicationStateBase
    {
        [Inject]
        private readonly IAnalyticsClient _analyticsClient;
        [Inject]
        private readonly INotificationService _notificationService;

        public InitializePushwooshStep(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }

        protected override IEnumerator InitializationProcess()
        {
            Pushwoosh.ApplicationCode = "PUSHWOOSH_APPLICATION_CODE";
            Pushwoosh.FcmProjectNumber = "FCM_PROJECT_NUMBER";

            // Handlers are attached before RegisterForPushNotifications so that a result raised
            // during registration reaches them.
            Pushwoosh.Instance.OnRegisteredForPushNotifications += OnRegisteredForPushNotifications;
            Pushwoosh.Instance.OnFailedToRegisteredForPushNotifications += OnFailedToRegisteredForPushNotifications;
            Pushwoosh.Instance.OnPushNotificationsReceived += OnPushNotificationsReceived;
            Pushwoosh.Instance.RegisterForPushNotifications();

            // Each authorization after this point sets the push user id to that player's id.
            ApplicationCallbacks.OnPlayerAuthorized += (JasPlayer player) =>
            {
                Pushwoosh.Instance.SetUserId(player.Id.Value);
            };

            TrySendAnalytics();

            // This single yielded frame is the whole wait; registration finishes later through the
            // callbacks.
            yield return null;
        }

        private void TrySendAnalytics()
        {
            var notificationId = GetLaunchNotificationId();
            Log.Info($"Launch notification id: `{notificationId}`");

            // A null or empty id means there was no launch notification, so no event is sent.
            if (notificationId.IsNullOrEmpty())
            {
                return;
            }

            var eventBuilder = _analyticsClient.CreateEvent("push_notification_open");
            eventBuilder.Set("notification_id", notificationId);
            eventBuilder.Complete();
            // Flushes the client right after completing the event instead of leaving it for a
            // later batch.
            _analyticsClient.Flush();
        }

        private static string GetLastNotificationPayload()
        {
            return string.Empty;
        }

        /// <summary>
        /// Tries the parsed payload first and falls back to the notification service's id. Any
        /// exception is logged and turned into an empty string, which makes TrySendAnalytics skip
        /// the event.
        /// </summary>
        private string GetLaunchNotificationId()
        {
            try
            {
                var lastNotificationPayload = GetLastNotificationPayload();
                Log.Info($"Launch notification payload: {lastNotificationPayload}");
                var launchNotificationId = PushwooshNotificationPayloadParser.TryGetLaunchNotificationId(lastNotificationPayload);

                // TryGet succeeds only when the parser found an id; otherwise the service is
                // asked.
                if (launchNotificationId.TryGet(out var notificationId))
                {
                    return notificationId;
                }

                notificationId = _notificationService.GetLaunchNotificationId();
                
                return notificationId;
            }
            catch (System.Exception e)
            {
                Log.Error(e, $"Error during last notification payload deserialization");
                return string.Empty;
            }
        }

        private void OnRegisteredForPushNotifications(string token)
        {
            Log.Info("Received token: \n" + token);
        }

        private void OnFailedToRegisteredForPushNotifications(string error)
        {
            Log.Error("Error occurred while registering to push notifications: \n" + error);
        }

        private void OnPushNotificationsReceived(string payload)
        {
            Log.Info("Received push notification: \n" + payload);
        }
    }
}
