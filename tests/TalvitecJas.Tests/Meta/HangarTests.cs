using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Unlocks;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class HangarTests
    {
        /// <summary>
        /// A new player's team holds the slot's configured character with its weapon (the meta
        /// server's initial drop team); the weapon is taken off and equipped again as
        /// HangarChangeWeaponState does; the locked second slot is bought at the price
        /// HangarDropTeamOverviewState's SlotPurchase shows (the meta server refuses it to a short wallet,
        /// which the purchase dialog lets press buy) and takes the character, which then
        /// leaves the team with its weapon taken off (PlayerManagerExtensions.RemoveAllRentedItems).
        /// </summary>
        [Fact]
        public async Task BoughtSlotTakesTheCharacterAndItsWeapon()
        {
            var client = await MetaClient.SignIn();
            var faction = Faction.Bastion;
            var player = client.PlayerManager.PlayerState;
            var member = player.DropTeams.GetSlot(faction, 0).Description.PredefinedCharacter.Get();
            Assert.True(player.DropTeams.GetSlot(faction, 0).TryGetEquipment(out var characterId));
            Assert.Equal(member.CharacterId, player.Characters.GetCharacter(characterId).Description.Id);
            Assert.True(player.Characters.GetCharacter(characterId).TryGetWeaponBySlot(SlotNumber.First, out var weaponId));

            await client.PlayerManager.ExecuteCommand(UnEquipWeaponCommand.Create(characterId, SlotNumber.First));
            player = await client.PlayerManager.ExecuteCommand(EquipWeaponCommand.Create(characterId, weaponId, SlotNumber.First));
            Assert.True(player.Characters.GetCharacter(characterId).TryGetWeaponBySlot(SlotNumber.First, out var equipped));
            Assert.Equal(weaponId, equipped);

            var slot = player.DropTeams.GetSlot(faction, 1);
            Assert.True(slot.IsLocked(new JasUnlocker(player)));
            var price = slot.Description.Requirements.Entries.OfType<PriceRequirement>().Single().Value;
            Assert.False(client.PlayerManager.Wallet.CanWithdraw(price));
            await Assert.ThrowsAnyAsync<System.Exception>(() => client.JasPlayerManager.ExecuteCommand(new UnlockDropTeamSlotCommand(faction, 1)));
            player = await client.JasPlayerManager.Get(forceSync: true);
            Assert.True(player.DropTeams.GetSlot(faction, 1).IsLocked(new JasUnlocker(player)));
            await client.PlayerManager.ExecuteCommand(new GrantCurrencyCheatCommand(price.Currency, price.Amount));
            var balance = client.PlayerManager.Wallet.Get(price.Currency);
            player = await client.PlayerManager.ExecuteCommand(new UnlockDropTeamSlotCommand(faction, slot.Index), false, false);
            Assert.False(player.DropTeams.GetSlot(faction, 1).IsLocked(new JasUnlocker(player)));
            Assert.Equal(balance - price.Amount, player.Wallet.Get(price.Currency));

            player = await client.PlayerManager.ExecuteCommand(EquipCharacterCommand.Create(characterId, SlotNumber.FromIndex(1)));
            Assert.True(player.DropTeams.GetSlot(faction, 1).TryGetEquipment(out var moved));
            Assert.Equal(characterId, moved);
            Assert.False(player.DropTeams.GetSlot(faction, 0).TryGetEquipment(out _));

            await client.PlayerManager.ExecuteCommand(UnEquipWeaponCommand.Create(characterId, SlotNumber.First));
            player = await client.PlayerManager.ExecuteCommand(new UnEquipCharacterCommand(characterId));
            Assert.False(player.Characters.GetCharacter(characterId).TryGetWeaponBySlot(SlotNumber.First, out _));
            Assert.False(player.DropTeams.GetSlot(faction, 1).TryGetEquipment(out _));
        }
    }
}
