using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Shops;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class ShopHubTests
    {
        /// <summary>
        /// LootBoxesShopState buys a slot with no price straight away; the rewards it then
        /// shows (the shop's last granted rewards) are in the wallet, and the slot's limit refuses
        /// one more box the same day.
        /// </summary>
        [Fact]
        public async Task FreeLootBoxGrantsItsRewardsUpToItsLimit()
        {
            var client = await MetaClient.SignIn();
            var slot = client.PlayerManager.PlayerState.LootBoxShop.Slots.Values.First(item => !item.Price.HasValue && item.Description.DailyLimit.HasValue);
            var before = client.PlayerManager.PlayerState;

            var player = await client.PlayerManager.ExecuteCommand(BuyLootBoxShopSlotCommand.Create(slot));

            var rewards = player.LootBoxShop.GetLastGrantedRewards(slot.Id).OfType<RewardThingCurrency>().ToList();
            Assert.NotEmpty(rewards);
            Assert.All(rewards.GroupBy(reward => reward.Currency), granted =>
                Assert.Equal(before.Wallet.Get(granted.Key) + granted.Sum(reward => reward.Amount), player.Wallet.Get(granted.Key)));
            Assert.True(player.LootBoxShop.GetSlot(slot.Id).HasDailyLimit(client.PlayerManager.DateTimeProvider.Now, out var limit));
            Assert.Equal(0, limit.AvailableCount);
            await Assert.ThrowsAnyAsync<System.Exception>(() => client.JasPlayerManager.ExecuteCommand(BuyLootBoxShopSlotCommand.Create(slot)));
        }

        /// <summary>
        /// One of today's character tokens UpgradeTokensShopState lists, bought at the time
        /// the player confirms: the token is put in the wallet and its price taken; past the
        /// entry's limit a purchase is refused.
        /// </summary>
        [Fact]
        public async Task TodaysUpgradeTokenIsBought()
        {
            var client = await MetaClient.SignIn();
            var now = client.PlayerManager.DateTimeProvider.Now;
            var offer = client.PlayerManager.PlayerState.UpgradeTokensShop.Schedule
                .GetSetOfTokensOnDate(now, UpgradeTokenCategory.Character).Entries.First();
            await client.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(offer.Price.Currency, offer.Price.Amount * offer.UpgradeTokenLimit));
            var currency = client.PlayerManager.Wallet.Get(offer.Price.Currency);
            var tokens = client.PlayerManager.Wallet.Get(offer.UpgradeToken);

            var player = await client.PlayerManager.ExecuteCommand(BuyUpgradeTokensCommandV1.Create(now, offer.UpgradeToken, 1), false, false);

            Assert.Equal(tokens + 1, player.Wallet.Get(offer.UpgradeToken));
            Assert.Equal(currency - offer.Price.Amount, player.Wallet.Get(offer.Price.Currency));
            for (var i = 1; i < offer.UpgradeTokenLimit; i++)
                await client.PlayerManager.ExecuteCommand(BuyUpgradeTokensCommandV1.Create(now, offer.UpgradeToken, 1), false, false);
            await Assert.ThrowsAnyAsync<System.Exception>(() => client.JasPlayerManager.ExecuteCommand(BuyUpgradeTokensCommandV1.Create(now, offer.UpgradeToken, 1)));
        }
    }
}
