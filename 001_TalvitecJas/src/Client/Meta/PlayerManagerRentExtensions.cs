/*
 * Extension methods on the high-level player manager that answer rent questions from the current
 * player state. The rent allowance comes from the subscription that is active at the provider's
 * current time. Counting rented items walks the drop-team slots, the character in each slot and
 * that character's equipped weapons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Meta {
    public static class PlayerManagerRentExtensions {
        public static bool HasRent(this IPlayerManagerHighLevel manager) {
            return manager.HasRent(out _);
        }

        /// <summary>
        /// With no active subscription, Map is skipped and GetOrElse yields false. rentLimit is 0
        /// whenever the result is false, even if HasRentContent had written a value.
        /// </summary>
        public static bool HasRent(this IPlayerManagerHighLevel manager, out int rentLimit) {
            var limit = 0;
            var result = manager.PlayerState.Subscriptions.GetActiveSubscription(manager.DateTimeProvider.Now)
                .Map(subscription => subscription.Bonuses.HasRentContent(out limit))
                .GetOrElse(false);
            rentLimit = result ? limit : 0;
            return result;
        }

        public static bool HasRentedItemsInDropTeams(this IPlayerManagerHighLevel playerManager, Predicate<Faction> dropTeamFilter = null) {
            return playerManager.GetRentedItemsCountInDropTeams(dropTeamFilter) > 0;
        }

        public static int GetRentedItemsCountInDropTeams(this IPlayerManagerHighLevel playerManager, Predicate<Faction> dropTeamFilter = null) {
            // A null filter counts every drop team.
            dropTeamFilter ??= _ => true;

            var slots = playerManager.PlayerState.DropTeams.All
                .Where(dropTeam => dropTeamFilter(dropTeam.Faction))
                .SelectMany(dropTeam => dropTeam.Slots);

            var rentedItemsCount = 0;

            // Slots without a character are skipped. The character and each of its rented weapons
            // are counted separately, so a rented character with two rented weapons adds 3.
            foreach (var slot in slots) {
                if (!slot.TryGetEquipment(out ItemId characterId))
                    continue;

                var character = playerManager.PlayerState.Characters.GetCharacter(characterId);
                if (character.IsRented())
                    rentedItemsCount++;

                foreach (var weaponRef in character.GetEquippedWeapons()) {
                    if (playerManager.PlayerState.Weapons.GetWeapon(weaponRef.WeaponId).IsRented())
                        rentedItemsCount++;
                }
            }

            return rentedItemsCount;
        }

        /// <summary>
        /// Returns only whether the subscription grants rent. rentedItems counts rented items that
        /// also pass the filter; it does not change the result, so comparing it with rentLimit is
        /// left to the caller.
        /// </summary>
        public static bool IsRentAvailable<TRentable>(this IPlayerManagerHighLevel playerManager, 
                                                      Func<JasPlayer, IEnumerable<TRentable>> itemsProvider, 
                                                      Func<TRentable, bool> itemsFilter,
                                                      out int rentedItems,
                                                      out int rentLimit)
                where TRentable : IRentableItem {
            
            var hasRent = playerManager.HasRent(out rentLimit);
            var items = itemsProvider(playerManager.PlayerState);
            rentedItems = items.Count(i => i.IsRented() && itemsFilter(i));

            return hasRent;
        }
    }
}
