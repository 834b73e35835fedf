/*
 * Relay for UI events that the meta tutorial listens to. Game code calls the Notify methods, and
 * each one raises the matching event synchronously to the current subscribers, doing nothing when
 * there are none. Weapon equips and item purchases and upgrades are wrapped in small immutable
 * argument objects. The other events carry a string or nothing.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.MetaTutorial
{
    public sealed class MetaTutorialEventsAggregator : IMetaTutorialEventsAggregator
    {
        // Aggregated events
        public event Action<WeaponEquipArgs> OnWeaponEquip;
        public event Action<string> OnCharacterEquip;
        public event Action OnGoToBattle;
        public event Action OnMainScreenOpen;
        public event Action OnHangarScreenOpen;
        public event Action OnUpgradeWindowOpen;
        public event Action OnUpgradePerkSelected;
        public event Action<ItemArgs> OnItemUpgraded;
        public event Action<ItemArgs> OnItemPurchased;
        public event Action OnRewardsScreensShowed;

        public void NotifyWeaponEquip(BlueprintId character, BlueprintId weapon)
        {
            OnWeaponEquip?.Invoke(new WeaponEquipArgs(character, weapon));
        }

        public void NotifyCharacterEquip(string characterId)
        {
            OnCharacterEquip?.Invoke(characterId);
        }

        public void NotifyGoToBattle()
        {
            OnGoToBattle?.Invoke();
        }

        public void NotifyMainScreenOpen()
        {
            OnMainScreenOpen?.Invoke();
        }

        public void NotifyHangarScreenOpen()
        {
            OnHangarScreenOpen?.Invoke();
        }

        /// <summary>
        /// The method name and the event name differ here: this raises OnUpgradeWindowOpen.
        /// </summary>
        public void NotifyUpgradeWeaponOpened()
        {
            OnUpgradeWindowOpen?.Invoke();
        }

        public void NotifyUpgradePerkSelected()
        {
            OnUpgradePerkSelected?.Invoke();
        }

        /// <summary>
        /// A new ItemArgs is created on every call, even when no one is subscribed.
        /// </summary>
        public void NotifyItemPurchased(string itemId)
        {
            OnItemPurchased?.Invoke(new ItemArgs(itemId));
        }

        /// <summary>
        /// Raises OnItemUpgraded with a fresh ItemArgs, just as purchases do.
        /// </summary>
        public void NotifyItemUpgraded(string itemId)
        {
            OnItemUpgraded?.Invoke(new ItemArgs(itemId));
        }

        public void NotifyRewardsScreensShowed()
        {
            OnRewardsScreensShowed?.Invoke();
        }
    }

    /// <summary>
    /// Immutable pair sent with OnWeaponEquip: the blueprint id of the character and of the weapon
    /// equipped on it.
    /// </summary>
    public sealed class WeaponEquipArgs
    {
        public readonly BlueprintId CharacterId;
        public readonly BlueprintId WeaponId;

        public WeaponEquipArgs(BlueprintId characterId, BlueprintId weaponId)
        {
            CharacterId = characterId;
            WeaponId = weaponId;
        }
    }

    /// <summary>
    /// Immutable holder of the item id sent with purchase and upgrade events.
    /// </summary>
    public sealed class ItemArgs
    {
        public readonly string ItemId;

        public ItemArgs(string itemId)
        {
            ItemId = itemId;
        }
    }
}
