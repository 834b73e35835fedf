/*
 * String identifiers for notifications: two weekly calendar notification ids. The nested Analytics
 * class holds the event name and the parameter name used when a push notification is opened.
 */
namespace Talvitec.Jas.Client.Notifications
{
    public static class NotificationsConsts
    {
        public const string WeeklyCalendarRewardAvailableNotificationId = "notification_weekly_calendar_reward_available";
        public const string WeeklyCalendarLastCallNotificationId = "notification_weekly_calendar_last_call";

        public static class Analytics
        {
            public const string PushNotificationOpenEventName = "push_notification_open";
            public const string PushNotificationOpenEventNotificationIdParam = "notification_id";
        }
    }
}
