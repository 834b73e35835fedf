using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Extensions;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Rewards;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class LeagueTests
    {
        /// <summary>
        /// Once a faction reaches the leagues' unlock level, battle results (as the battle
        /// server sends them for the player) count its battles, place the player and then move its
        /// marks. Checked as
        /// MatchCompleteSystem compares the division before and after each: a win that crosses
        /// the division's marks is a promotion with the division's reward, and a loss after it
        /// drops the division but keeps the highest one reached.
        /// </summary>
        [Fact]
        public async Task WinsPromoteAndALossDemotes()
        {
            var client = await MetaClient.SignIn();
            var leagues = client.PlayerManager.Config().Leagues.Get();
            var faction = client.PlayerManager.PlayerState.AccountProgression[Faction.Bastion];
            await client.PlayerManager.ExecuteCommand(GrantFactionExpCheatCommand.Create(Faction.Bastion, faction.ExpToLevel(leagues.UnlockFactionLevel)));
            Assert.False(client.PlayerManager.PlayerState.Leagues.Division.HasValue);
            var battles = client.PlayerManager.PlayerState.BattlesCount;

            await Battle(client, won: true);
            Assert.Equal(battles + 1, client.PlayerManager.PlayerState.BattlesCount);
            var placed = client.PlayerManager.PlayerState.Leagues.Division.Get();
            Assert.Equal(leagues.Divisions[0].DivisionId, placed.Division.DivisionId);
            var before = client.PlayerManager.PlayerState.Wallet;
            for (var n = 0; n < 10 && client.PlayerManager.PlayerState.Leagues.Division.Get().Division.DivisionIndex == 0; n++)
                await Battle(client, won: true);

            var promoted = client.PlayerManager.PlayerState.Leagues.Division.Get();
            Assert.Equal(1, promoted.Division.DivisionIndex);
            var reward = promoted.Division.RewardsContainer.GetAllThings().OfType<RewardThingCurrency>().Single();
            Assert.Equal(before.Get(reward.Currency) + reward.Amount, client.PlayerManager.Wallet.Get(reward.Currency));
            await Battle(client, won: false);
            var demoted = client.PlayerManager.PlayerState.Leagues.Division.Get();
            Assert.Equal(promoted.LeaguesMarks + promoted.Division.MarksPerLose, demoted.LeaguesMarks);
            Assert.Equal(0, demoted.Division.DivisionIndex);
            Assert.Equal(promoted.Division.DivisionId, demoted.MaxDivision.DivisionId);
        }

        private static Task Battle(MetaClient client, bool won)
        {
            var statistic = new QuestStatisticModel { playerId = client.PlayerManager.PlayerState.Id.Value, isWinner = won };
            return client.PlayerManager.ExecuteCommand(new SaveGameResultCommand(new[] { statistic }));
        }
    }
}
