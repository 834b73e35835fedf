/*
 * Rebuilds the device's scheduled notifications from the player's weekly calendars.
 * RescheduleNotifications clears everything, then, unless the weekly calendar content is locked,
 * schedules up to three messages per calendar, timed from the start of its next time frame. Any
 * exception is logged rather than thrown, so a failure leaves whatever was already cleared or
 * scheduled.
 */
using System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.Notifications
{
    public sealed class NotificationsScheduler : INotificationsScheduler
    {
        private static readonly ILog Log = LogManager.CreateLog<NotificationsScheduler>();

        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly INotificationService _notificationService;
        private readonly ILocalizationManager _localization;
        private readonly ILockedContentManager _lockedContent;

        public NotificationsScheduler(IPlayerManagerHighLevel playerManager, INotificationService notificationService,
            ILocalizationManager localization, ILockedContentManager lockedContent)
        {
            _playerManager = playerManager;
            _notificationService = notificationService;
            _localization = localization;
            _lockedContent = lockedContent;
        }


        public void RescheduleNotifications()
        {
            try
            {
                // Clear first so repeated calls replace earlier schedules rather than stacking
                // duplicates.
                _notificationService.ClearAllScheduledNotifications();

                ScheduleWeeklyCalendarNotifications();
            }
            catch (Exception e)
            {
                Log.Error(e, "Exception occured during notifications scheduling");
            }
        }

        private void ScheduleWeeklyCalendarNotifications()
        {
            if (_lockedContent.IsLocked(LockableContent.WeeklyCalendar)) return;

            foreach (var calendarState in _playerManager.AllCalendars())
                ScheduleOneCalendarNotifications(calendarState);
        }

        private void ScheduleOneCalendarNotifications(PlayerWeeklyCalendar calendar)
        {
            var calendarDescr = calendar.Description;
            var leftT2 = calendarDescr.Notify2;
            var leftT1 = calendarDescr.Notify1;
            var startedAt = calendar.NextTimeFrameStartedAt;

            // The last-call text embeds the Notify2 lead time formatted as a timer; with no
            // Notify2 it is built from zero but never scheduled.
            var text = _localization.GetTimerText(leftT2.GetOrElse(TimeSpan.Zero));
            var secondMessage =
                _localization.GetTranslate("notification_message_weekly_calendar_last_call", text);
            var firstMessage =
                _localization.GetTranslate("notification_message_weekly_calendar_reward_available");

            // Last call before the next frame starts, only while the claimed streak is behind the
            // streak. Example: start 12:00 and Notify2 3h give 09:00.
            if (calendar.ClaimedStreak < calendar.Streak && leftT2.TryGet(out var t))
                _notificationService.ScheduleNotification("notification_weekly_calendar_last_call",
                    secondMessage, startedAt - t);
            // Reward reminder after the frame starts: Notify1 1h gives 13:00.
            if (leftT1.TryGet(out t))
                _notificationService.ScheduleNotification("notification_weekly_calendar_reward_available",
                    firstMessage, startedAt + t);
            // Last call before the frame ends: a 24h frame and Notify2 3h give 09:00 the next day.
            // The service may drop times that have already passed.
            if (leftT2.TryGet(out t))
                _notificationService.ScheduleNotification("notification_weekly_calendar_last_call",
                    secondMessage,
                    startedAt + calendarDescr.TimeFrame - t);
        }
    }
}
