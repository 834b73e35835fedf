using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class ArmoryTests
    {
        /// <summary>
        /// The shelf CharactersArmoryShopScreenState shows (visible characters) and the purchase
        /// command it sends, paid with the first price it shows. While the screen marks the price as
        /// not affordable, a purchase sent anyway is refused by the meta server (sent through
        /// JasPlayerManager, the call under PlayerManagerHighLevel, whose failures end in a dialog).
        /// The bought character holds the weapon each of its slots names (HangarChangeWeaponState
        /// lists and equips from it).
        /// </summary>
        [Fact]
        public async Task BoughtCharacterIsOwnedAndPaidFor()
        {
            var client = await MetaClient.SignIn();
            var item = NotOwnedCharacter(client);
            var price = item.Prices.Values.First();
            Assert.True(client.PlayerManager.Wallet.Get(price.Currency) < price.Amount);
            await Assert.ThrowsAnyAsync<System.Exception>(() => client.JasPlayerManager.ExecuteCommand(BuyCharacterCommand.Create(item.Id)));
            Assert.DoesNotContain((await client.JasPlayerManager.Get(forceSync: true)).Characters, character => character.Description.Id == item.Id);

            await client.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(price.Currency, price.Amount));
            var balance = client.PlayerManager.Wallet.Get(price.Currency);

            var player = await client.PlayerManager.ExecuteCommand(BuyCharacterCommand.Create(item.Id));

            Assert.Contains(player.Characters, character => character.Description.Id == item.Id);
            Assert.Equal(balance - price.Amount, player.Wallet.Get(price.Currency));
            var bought = player.Characters.Single(character => character.Description.Id == item.Id);
            Assert.All(item.WeaponSlotsForEquipment, slot => Assert.True(bought.TryGetWeaponBySlot(slot.Number, out var weaponId)
                && player.Weapons.GetWeapon(weaponId).Description.Id == slot.DefaultWeaponId));
        }

        private static CharacterDescription NotOwnedCharacter(MetaClient client)
        {
            var player = client.PlayerManager.PlayerState;
            return client.PlayerManager.Config().Characters.Values
                .First(item => !item.Hidden && item.Prices.Count > 0 && player.Characters.All(character => character.Description.Id != item.Id));
        }
    }
}
