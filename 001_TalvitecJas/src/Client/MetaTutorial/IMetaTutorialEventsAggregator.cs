/*
 * Gathers tutorial-relevant UI actions into one hub, with ten events for subscribers and ten
 * Notify methods for publishers. The Notify methods take raw ids or nothing, while some events
 * carry wrapped arguments: WeaponEquipArgs for weapon equip and ItemArgs for item purchase and
 * upgrade. Parameterless actions such as going to battle or opening the main screen carry no data.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.MetaTutorial
{
    public interface IMetaTutorialEventsAggregator
    {
        public event System.Action<WeaponEquipArgs> OnWeaponEquip;
        /// <summary>
        /// The character id is passed as a plain string here, while weapon equip uses a typed args
        /// object.
        /// </summary>
        public event System.Action<string> OnCharacterEquip;
        public event System.Action OnGoToBattle;
        public event System.Action OnMainScreenOpen;
        public event System.Action OnHangarScreenOpen;
        public event System.Action OnUpgradeWindowOpen;
        public event System.Action OnUpgradePerkSelected;
        public event System.Action<ItemArgs> OnItemUpgraded;
        public event System.Action<ItemArgs> OnItemPurchased;
        public event System.Action OnRewardsScreensShowed;
        
        /// <summary>
        /// Takes the character and weapon blueprint ids as separate values, whereas OnWeaponEquip
        /// delivers a single WeaponEquipArgs.
        /// </summary>
        public void NotifyWeaponEquip(BlueprintId character, BlueprintId weapon);
        public void NotifyCharacterEquip(string characterId);
        public void NotifyGoToBattle();
        public void NotifyMainScreenOpen();
        public void NotifyHangarScreenOpen();
        public void NotifyUpgradeWeaponOpened();
        public void NotifyUpgradePerkSelected();
        public void NotifyItemPurchased(string itemId);
        public void NotifyItemUpgraded(string itemId);
        public void NotifyRewardsScreensShowed();
    }
}
