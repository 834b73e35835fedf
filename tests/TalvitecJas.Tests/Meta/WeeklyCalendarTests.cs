using System;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.Commands;
using TalvitecJas.Tests.Lobby;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class WeeklyCalendarTests
    {
        /// <summary>
        /// The claim WeeklyCalendarState makes for each calendar the player may claim: a new
        /// player's first day is claimed and nothing is left to claim until the next day.
        /// </summary>
        [Fact]
        public async Task FirstDayOfTheCalendarIsClaimed()
        {
            var client = await MetaClient.SignIn();
            var calendar = client.PlayerManager.AllCalendars().First(client.PlayerManager.CanClaimCalendarReward);

            await client.PlayerManager.ExecuteCommand(new ClaimWeeklyCalendarRewardsCommand { CalendarId = calendar.Id });

            var claimed = client.PlayerManager.GetCalendar(calendar.Id);
            Assert.Equal(1, claimed.ClaimedStreak);
            Assert.False(client.PlayerManager.CanClaimCalendarReward(claimed));
            Assert.InRange(client.PlayerManager.GetTimeSpanToUpdateCalendars(), TimeSpan.Zero, claimed.Description.TimeFrame);
        }

        /// <summary>
        /// With the day claimed, the main screen's calendar button reopens the calendar and its
        /// back button leads to the lobby main screen, again on the next reopening.
        /// </summary>
        [Fact]
        public async Task ReopenedCalendarsBackLeadsToTheLobby()
        {
            using var app = await LobbyApp.StartToLobby();
            app.Di.Resolve<ITutorialLockedContentManager>().Unlock(LockableContent.WeeklyCalendar);
            var calendar = app.PlayerManager.AllCalendars().First(app.PlayerManager.CanClaimCalendarReward);
            await app.Run(app.PlayerManager.ExecuteCommand(new ClaimWeeklyCalendarRewardsCommand { CalendarId = calendar.Id }));
            // The main screen shows the calendar's button once it is entered again.
            app.Click("LobbyMenuControl_Mobile(Clone)", "tabs/HangarTab(Clone)");
            await app.Frames(() => GameObject.Find("GuiHangarScreen_Mobile(Clone)") != null);
            // A second in the hangar before the next tab, as a player clicks: a tab clicked while the hangar still enters is not taken.
            var frames = 0;
            await app.Frames(() => ++frames > 60);
            app.Click("LobbyMenuControl_Mobile(Clone)", "tabs/MainScreenTab(Clone)");

            for (var opening = 0; opening < 2; opening++)
            {
                await app.Frames(() => GameObject.Find("GuiMainScreen_Mobile(Clone)")?.transform.Find("weeklyCalendar") is { gameObject.activeInHierarchy: true });
                app.Click("GuiMainScreen_Mobile(Clone)", "weeklyCalendar/button");
                await app.Frames(() => GameObject.Find("GuiWeeklyCalendarScreen(Clone)") != null);
                app.Click("GuiWeeklyCalendarScreen(Clone)", "backButton");
                await app.Frames(() => GameObject.Find("GuiWeeklyCalendarScreen(Clone)") == null && GameObject.Find("GuiMainScreen_Mobile(Clone)") != null);
            }
        }
    }
}
