using System;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.Commands;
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
    }
}
