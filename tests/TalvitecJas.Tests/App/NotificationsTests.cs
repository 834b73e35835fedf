/*
 * Runs NotificationsScheduler for a meta player signed in through MetaClient, whose WeeklyCalendar
 * tutorial step is already marked complete, with a fake device service that records every call as
 * an id and a time. The expected list is rebuilt from the player's only calendar. It starts with a
 * clear, then has an early last-call reminder only while ClaimedStreak is below Streak. Then come
 * the reward-available reminder and the last-call reminder near the end of the next time frame.
 * The class is in the xUnit collection for Unity engine state, so it does not run in parallel with
 * the others there, since it resets PlayerPrefs and Resources.RootFolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Notifications;
using Talvitec.Jas.Client.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.Tutorial;
using TalvitecJas.Tests.Meta;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.App
{
    /// <summary>Local notifications scheduled.</summary>
    [Collection("Unity engine state")]
    public class NotificationsTests
    {
        /// <summary>The device's notification service: keeps what it is asked to do.</summary>
        private sealed class RecordingNotificationService : INotificationService
        {
            /// <summary>
            /// Ids and times in call order; messages are dropped, so the test checks only what is
            /// scheduled and when.
            /// </summary>
            public readonly List<(string Id, DateTime Time)> Calls = new();
            public void ScheduleNotification(string notificationId, string message, DateTime timeframe) => Calls.Add((notificationId, timeframe));
            /// <summary>
            /// A clear is stored under the id "clear" with a default time, so its position among
            /// the schedule calls is asserted as well.
            /// </summary>
            public void ClearAllScheduledNotifications() => Calls.Add(("clear", default));
            public string GetLaunchNotificationId() => string.Empty;
        }

        /// <summary>
        /// Once the meta tutorial has unlocked the weekly calendar, NotificationsScheduler (as
        /// InitializeNotificationsState runs it, with InitializeContentLocker's locks) clears the
        /// old reminders and schedules the calendar's Notify1 and Notify2 reminders of the config.
        /// </summary>
        [Fact]
        public async Task UnlockedCalendarGetsItsRemindersScheduled()
        {
            Resources.RootFolder = GameResources.Folder;
            PlayerPrefs.DeleteAll();
            var player = (await MetaClient.SignIn()).PlayerManager;
            // Marking this step completed is what lets the tutorial lock open the weekly calendar,
            // so reminders are scheduled at all.
            await player.ExecuteCommand(new TutorialStepMarkAsCompletedCommand { steps = new[] { nameof(LockableContent.WeeklyCalendar) } });
            var locks = new LockedContentManager(new ILockedContentManager[]
            {
                new TutorialLockedContentManager(player, null, new MetaTutorialStateInPrefsStorage(player)),
                new LeaguesLockedContentManager(player),
            });
            var localization = new ManagerLocalization();
            localization.Initialize();
            var device = new RecordingNotificationService();

            new NotificationsScheduler(player, device, localization, locks).RescheduleNotifications();

            var calendar = player.AllCalendars().Single();
            var start = calendar.NextTimeFrameStartedAt;
            var expected = new List<(string, DateTime)> { ("clear", default) };
            // Worked case: with Streak 3 and ClaimedStreak 2, a last-call reminder three hours
            // before the next frame starts is expected; with both at 3 it is left out.
            if (calendar.ClaimedStreak < calendar.Streak)
                expected.Add((NotificationsConsts.WeeklyCalendarLastCallNotificationId, start - TimeSpan.FromHours(3)));
            expected.Add((NotificationsConsts.WeeklyCalendarRewardAvailableNotificationId, start + TimeSpan.FromHours(1)));
            // Worked case: a one-day TimeFrame starting at midnight puts this reminder at 21:00
            // that day, while the reward-available one falls at 01:00.
            expected.Add((NotificationsConsts.WeeklyCalendarLastCallNotificationId, start + calendar.Description.TimeFrame - TimeSpan.FromHours(3)));
            // Assert.Equal compares the lists element by element, so the clear must come first and
            // the reminders must follow in exactly this order.
            Assert.Equal(expected, device.Calls);
        }
    }
}
