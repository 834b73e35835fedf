/*
 * Extension methods on IPlayerManagerHighLevel that read subscription and config data from the
 * player state and run the commands that clear rented equipment and refill teams. Every
 * subscription check goes through GetActiveSubscription at the provider's current time, so quest
 * claiming, the upgrade offer and continuous rewards all use the same notion of "active".
 * RemoveAllRentedItems runs three passes in a fixed order: strip rented gear, refill empty weapon
 * slots of characters on drop teams, then fill empty drop-team slots. Commands change the player
 * state, so the code reads manager.PlayerState again between commands instead of relying on an
 * earlier snapshot.
 */
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Extensions;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.SettingsConfig;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Meta
{
    public static class PlayerManagerExtensions
    {
        public static Maybe<ActiveSubscription> GetActiveSubscription(this IPlayerManagerHighLevel manager)
        {
            // The result depends on the current time, so two calls can disagree if a subscription
            // expires between them.
            return manager.PlayerState.Subscriptions.GetActiveSubscription(manager.DateTimeProvider.Now);
        }
        
        public static bool HasActiveSubscription(this IPlayerManagerHighLevel manager)
        {
            return manager.GetActiveSubscription().HasValue;
        }

        public static bool CanClaimQuestBySubscription(this IPlayerManagerHighLevel manager, PlayerQuest quest)
        {
            // A quest that is not yet collectable is never claimable; one that is needs an active
            // subscription only when its description requires one.
            if (quest.State != QuestState.CanCollect) return false;
            
            return !quest.Description.SubscriptionRequired || manager.HasActiveSubscription();
        }
        
        public static JasGameConfig Config(this IPlayerManagerHighLevel manager)
        {
            return manager.PlayerState.Config.Value;
        }

        public static bool IsSubscriptionShopDisabled(this IPlayerManagerHighLevel manager)
        {
            var settings = manager.Config().Settings;
            // A missing setting, or one that does not parse as a bool, yields false, so the shop
            // stays enabled.
            return settings.Find(SettingsKeys.SubscriptionShopDisabled)
                     .Map(x => x.TryGetAsBool(out var value) && value)
                     .GetOrElse(false);
        }
        
        public static async Task RemoveAllRentedItemsWithThrobber(this IPlayerManagerHighLevel manager, IGuiManager guiManager)
        {
            var throbber = guiManager.CreateThrobber();
            // The throbber is closed in finally so it disappears even when a command throws.
            try
            {
                await manager.RemoveAllRentedItems();
            }
            finally
            {
                throbber.Close();
            }
        }
        
        public static async Task RemoveAllRentedItems(this IPlayerManagerHighLevel manager)
        {
            var player = manager.PlayerState;
            foreach (var character in player.Characters)
            {
                foreach (var weapon in character.GetEquippedWeapons())
                {
                    // A weapon is kept only when its rented flag matches its character's: a rented
                    // weapon on an owned character is removed, and so is an owned weapon on a
                    // rented character.
                    if (player.Weapons.GetWeapon(weapon.WeaponId).IsRented() == character.IsRented()) continue;
                    
                    await manager.ExecuteCommand(UnEquipWeaponCommand.Create(character.Id, weapon.Slot));
                }
                
                // Only characters that are both equipped and rented are taken off their team.
                if (!character.IsEquipped() || !character.IsRented()) continue;
                
                await manager.ExecuteCommand(new UnEquipCharacterCommand(character.Id));
            }
            
            // The unlocker decides which drop-team slots are locked and is reused by both later
            // passes.
            var unlocker = new Talvitec.Jas.Meta.Model.Unlocks.JasUnlocker(player);
            player = manager.PlayerState;
            var dropteamSlots = player.DropTeams.All.SelectMany(dropteam => dropteam.Slots);
            foreach (var slot in dropteamSlots)
            {
                // Locked slots and slots with no character are skipped.
                if (slot.IsLocked(unlocker) || !slot.TryGetEquipment(out var characterId)) continue;

                var character = player.Characters.GetCharacter(characterId);
                foreach (var weaponSlot in character.Description.WeaponSlotsForEquipment)
                {
                    // Weapon slots that already hold a weapon are left as they are.
                    if (character.TryGetWeaponBySlot(weaponSlot.Number, out var _)) continue;

                    // Reading the state again here means a weapon equipped in the previous
                    // iteration counts as equipped and is not picked twice.
                    player = manager.PlayerState;
                    var defaultWeaponId = weaponSlot.DefaultWeaponId;
                    var weaponToEquip = player.Weapons
                        .FirstOrNone(weapon => !weapon.IsRented() && weapon.Description.Id == defaultWeaponId && !weapon.IsEquipped());
                    if (!weaponToEquip.HasValue)
                    {
                        // Fallback: any owned, unequipped weapon with the slot's weight and the
                        // character's faction.
                        weaponToEquip = player.Weapons
                            .FirstOrNone(weapon => !weapon.IsRented() && weapon.Description.Weight == weaponSlot.Weight && weapon.Description.Faction == character.Faction && !weapon.IsEquipped());
                    }
                    
                    // When neither search finds a weapon, the slot stays empty.
                    if (!weaponToEquip.TryGet(out var foundWeapon)) continue;
                    
                    await manager.ExecuteCommand(EquipWeaponCommand.Create(character.Id, foundWeapon.Id, weaponSlot.Number));
                }
            }
            
            player = manager.PlayerState;
            foreach (var dropteam in player.DropTeams.All)
            {
                foreach (var slot in dropteam.Slots)
                {
                    if (slot.IsLocked(unlocker) || slot.TryGetEquipment(out _)) continue;

                    var character = Maybe<Character>.None;
                    // Takes the first character of the team's faction that is neither rented nor
                    // already equipped.
                    foreach (var item in player.Characters.GetCharactersOf(dropteam.Faction))
                    {
                        if (item.IsRented() || item.IsEquipped()) continue;
                        character = Maybe<Character>.Some(item);
                        break;
                    }
                    if (!character.TryGet(out var characterToEquip)) continue;
                    
                    await manager.ExecuteCommand(EquipCharacterCommand.Create(characterToEquip.Id, slot));
                    // The refreshed state marks the character just placed as equipped, so the next
                    // empty slot picks someone else.
                    player = manager.PlayerState;
                }
            }
        }
        
        public static Maybe<SubscriptionDescription> GetBetterSubscription(this IPlayerManagerHighLevel manager)
        {
            var manyMoreManyBetter = manager.Config().Subscriptions;
            // With no entries there is nothing to offer, and the check also keeps First from
            // throwing.
            if (manyMoreManyBetter.Entries.Count == 0) return Maybe<SubscriptionDescription>.None;
            
            // OrderByDescending is stable, so among entries with the same top tier the first one
            // in Entries wins.
            var biggereBetter = manyMoreManyBetter.Entries.OrderByDescending(entry => entry.Tier).First();
            // With tiers 1, 2 and 3, an active tier-3 subscription yields None, while tier 2 or no
            // subscription yields the tier-3 entry.
            if (manager.GetActiveSubscription().TryGet(out var subscription) && subscription.Tier == biggereBetter.Tier) return Maybe<SubscriptionDescription>.None;
            return Maybe<SubscriptionDescription>.Some(biggereBetter);
        }

        public static async Task SafeDestroyCharacter(this IPlayerManagerHighLevel manager, Character character)
        {
            // The character is destroyed first; the rest makes sure its faction's drop team is not
            // left empty.
            await manager.ExecuteCommand(DestroyItemCommand.Create(character));

            if (!character.Faction.TryGet(out var faction)) return;
            
            var equippedITems = manager.PlayerState.DropTeams.GetDropTeam(faction)
                .Slots.Any(slot => slot.TryGetEquipment(out _));
            
            // If any slot of the team still holds a character, no refill is needed.
            if (equippedITems) return;

            var slots = manager.Config().DropTeams.FactionSlots[faction];
            foreach (var dropTeamPlayerSlot in slots)
            {
                // Configured slots are checked in order, and only those with a predefined
                // character are considered.
                if (!dropTeamPlayerSlot.PredefinedCharacter.TryGet(out var memeber)) continue;

                var characterId = memeber.CharacterId;
                var initialTeamMemberCharacter = manager.PlayerState.Characters
                    .FirstOrNone(possibleCharacter => possibleCharacter.Description.Id == characterId);
                
                if (!initialTeamMemberCharacter.TryGet(out var teamMember)) continue;
                
                // The first predefined character the player still owns goes into the first slot,
                // and the method stops after that single equip.
                await manager.ExecuteCommand(EquipCharacterCommand.Create(teamMember.Id, SlotNumber.First));
                return;
            }
        }

        public static bool HasContinuousRewards(this IPlayerManagerHighLevel manager)
        {
            var activeSubscription = manager.GetActiveSubscription();
            // Without an active subscription there are no continuous rewards.
            return activeSubscription
                .Map(subscription => subscription.Bonuses.HasContinuousWeeklyCalendar())
                .GetOrElse(false);
        }
    }
}
