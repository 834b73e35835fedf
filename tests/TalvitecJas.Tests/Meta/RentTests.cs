using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Jas.Meta.Model.Rent;
using TalvitecJas.Tests.Lobby;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class RentTests
    {
        /// <summary>
        /// Without a subscription the armory shows no rent, and a rent sent anyway is refused;
        /// with a subscription (bought in the store with a receipt the meta server holds paid) the armory
        /// offers rent and rents a character, which the hangar equips; when the subscription
        /// ends (the developer console's cheat), HangarRebuildState's RemoveAllRentedItems takes
        /// it off the team (the expired pop-up offers that while rented items are in teams).
        /// </summary>
        [Fact]
        public async Task RentedCharacterLeavesTheTeamWhenTheSubscriptionEnds()
        {
            using var server = MetaClient.Server();
            var client = await MetaClient.SignIn(server);
            var item = NotOwnedCharacter(client);
            Assert.False(client.PlayerManager.IsRentAvailable(player => player.Characters, character => character.Description.Id == item.Id, out _, out _));
            await Assert.ThrowsAnyAsync<System.Exception>(() => client.JasPlayerManager.ExecuteCommand(RentCharacterCommand.Create(item.Id)));
            Assert.DoesNotContain((await client.JasPlayerManager.Get(forceSync: true)).Characters, character => character.Description.Id == item.Id);

            var sku = client.PlayerManager.Config().SubscriptionsShop.Entries.First().Sku;
            server.SetReceiptPaid("premium-receipt", sku);
            await client.PlayerManager.Purchase(CodelessIAPStoreListener.Instance.CompletePurchase(sku, "premium-receipt"));
            Assert.True(client.PlayerManager.HasActiveSubscription());
            Assert.True(client.PlayerManager.IsRentAvailable(player => player.Characters, character => character.Description.Id == item.Id, out var rented, out var limit));
            Assert.True(rented < limit);

            var state = await client.PlayerManager.ExecuteCommand(RentCharacterCommand.Create(item.Id));
            var characterId = state.Characters.Single(character => character.Description.Id == item.Id && character.IsRented()).Id;
            await client.PlayerManager.ExecuteCommand(EquipCharacterCommand.Create(characterId, SlotNumber.First));
            await client.PlayerManager.ExecuteCommand(new FinishSubscriptionCheatCommand(), false);
            // The client's clock runs behind the server's by a request's latency.
            for (var n = 0; client.PlayerManager.HasActiveSubscription() && n < 100; n++)
                await Task.Delay(10);
            Assert.False(client.PlayerManager.HasActiveSubscription());
            Assert.True(client.PlayerManager.HasRentedItemsInDropTeams(null));

            await client.PlayerManager.RemoveAllRentedItems();

            Assert.False(client.PlayerManager.PlayerState.Characters.GetCharacter(characterId).IsEquipped());
            Assert.False(client.PlayerManager.HasRentedItemsInDropTeams(null));
        }

        /// <summary>
        /// An offer that the device's offer history keeps but the offers config no longer lists
        /// counts as finished, and the lobby main screen opens.
        /// </summary>
        [Fact]
        public async Task OfferHistoryWithAnOfferTheConfigDroppedStillOpensTheLobby()
        {
            using var app = await LobbyApp.StartToLobby(signedIn: _ => PlayerPrefs.SetString("Offers.History",
                "{\"entries\":{\"dropped_offer\":{\"id\":\"dropped_offer\",\"grantDateTicks\":0}}}"));

            Assert.NotNull(GameObject.Find("GuiMainScreen_Mobile(Clone)"));
        }

        private static CharacterDescription NotOwnedCharacter(MetaClient client)
        {
            var owned = client.PlayerManager.PlayerState.Characters.Select(character => character.Description.Id).ToList();
            return client.PlayerManager.Config().Characters.Values.First(item => !item.Hidden && item.Prices.Count > 0 && item.Faction.HasValue && !owned.Contains(item.Id));
        }
    }
}
