/*
 * Weapon version of the item upgrade state. On enter it requires data.ItemId, looks up the weapon
 * and loads its view description from the lobby resource context. It previews the weapon in the
 * selected hangar slot, builds and configures the upgrade screen, and forwards the currency view's
 * add-currency and add-token clicks through its own events. The upgrade coroutine sends an upgrade
 * command, re-reads the weapon and refreshes every view. On exit the slot is put back to the
 * weapon actually equipped there, or emptied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.SceneManagement.States
{
    public class UpgradeWeaponState : UpgradeItemState
    {
        private const string ScreenNameLocalizationKey = "upgrade_weapon_screen_name";
        /// <summary>
        /// Listeners subscribe to these on the state; CustomEnter wires them to the currencies view
        /// buttons.
        /// </summary>
        public GameEvent<GameEventArgs> OnToCurrencyShopRequest { get; } = 
            new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnToTokensShopRequest { get; } = 
            new GameEvent<GameEventArgs>();

        public UpgradeWeaponState(IAnalyticsClient analyticsClient) : base(analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            
            // Throws before anything is loaded or placed in the hangar.
            if (data.ItemId == null)
            {
                throw new Exception($"{this.GetType()}. Must be setup selected weapon id");
            }
            
            var weapon = PlayerManager.PlayerState.Weapons.GetWeapon(data.ItemId);
            string viewDescriptionPath = ResourcesPathUtils.MakeWeaponViewDescriptionPath(weapon.Description.Id.Value);
            // Both descriptions come from the same loaded object.
            var weaponViewDescription = LoadAsset<GameObject>(viewDescriptionPath, "lobbyResourcesContext").GetComponent<WeaponViewDescription>();
            var parameterViewDescription = weaponViewDescription.GetComponent<ParameterViewDescription>();
            
            // The weapon being upgraded is shown in the selected slot even if it is not equipped
            // there; RestoreWeaponSlot undoes this on exit.
            HangarService.ReplaceWeaponAtSlot(HangarModel.SelectedCharacterSlot, HangarModel.SelectedWeaponSlot,
                weapon.Description.Id);
            
            // The same component fills both of the last two parameters.
            CreateScreen(weapon, weapon.Description, parameterViewDescription,
                weaponViewDescription, weaponViewDescription);
            
            screen.SetIsCharacterUpgrade(false);
            screen.NavigationWidget.SetScreenName(ScreenNameLocalizationKey);
            screen.DetailWeaponController.Sync(weapon);
            screen.DetailWeaponController.HasDescription.Value.Value = false;
            screen.DetailWeaponController.SetRemoveButtonState(false);
            // Tokens are looked up by the weapon class's name as a string.
            var tokens = TokensProvider.GetTokens(weaponViewDescription.Class.ToString());
            CurrenciesView.ShowWithTokens(tokens);
            SubscribeAggregator.Redispatch(CurrenciesView.OnAddCurrenciesClicked, OnToCurrencyShopRequest);
            SubscribeAggregator.Redispatch(CurrenciesView.OnAddTokensClicked, OnToTokensShopRequest);
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            
            RestoreWeaponSlot();
        }

        /// <summary>
        /// Looks up the weapon from current player state on each call.
        /// </summary>
        protected override (IUpgradableItem item, UpgradableItemDescriptionTrait trait) GetUpgradableItem()
        {
            var weapon = PlayerManager.PlayerState.Weapons.GetWeapon(data.ItemId);
            
            return (weapon, weapon.Description);
        }

        protected override IEnumerator UpgradeCharacterProcess(Maybe<int> selectedBranch)
        {
            var weapon = PlayerManager.PlayerState.Weapons.GetWeapon(data.ItemId);
            var upgradableItem = (IUpgradableItem) weapon;
            // Unless the next level entry is of kind Perk, the command is built without a branch,
            // whatever branch was selected.
            UpgradeItemCommandV1 command =
                upgradableItem.UpgradableTrait.Description
                    .GetLevelEntry(upgradableItem.Level() + 1).Kind != UpgradeKind.Perk
                    ? UpgradeItemCommandV1.Create(weapon, Maybe<int>.None)
                    : UpgradeItemCommandV1.Create(weapon, selectedBranch);
            // The branch rule in the comment above decides which command is sent; the coroutine
            // waits for it to complete.
            var upgradeTask = PlayerManager.ExecuteCommand(command);
            yield return TasksUtils.WaitWithCoroutine(upgradeTask);
            
            // Re-read after the command so the views are synced against the state the command
            // produced.
            weapon = PlayerManager.PlayerState.Weapons.GetWeapon(data.ItemId);
            upgradableItem = weapon;
            screen.DetailWeaponController.Sync(weapon);
            screen.DetailWeaponController.SetRemoveButtonState(false);
            Sync(weapon, weapon.Description);
            
            // Example: a weapon now at level 3 passes 2 to HandleLevelSelected.
            HandleLevelSelected(this, new GameEventSimpleArg<int>(upgradableItem.Level() - 1));

            MetaTutorialEvents.NotifyItemUpgraded(weapon.Description.Id.Value);
        }

        /// <summary>
        /// Looks in the selected character's equipped weapons for one in the selected weapon slot.
        /// If one is found, its description is put back in the hangar slot. If none is found, the
        /// slot is cleared so the previewed weapon does not stay.
        /// </summary>
        private void RestoreWeaponSlot()
        {
            var playerState = PlayerManager.PlayerState;
            var equippedWeapons = playerState.Characters.GetCharacter(HangarModel.SelectedCharacterId).GetEquippedWeapons();
            
            if (TryGetWeaponRefBySlot(equippedWeapons, HangarModel.SelectedWeaponSlot, out var characterWeaponRef))
            {
                var weapon = playerState.Weapons.GetWeapon(characterWeaponRef.WeaponId);
                HangarService.ReplaceWeaponAtSlot(HangarModel.SelectedCharacterSlot, HangarModel.SelectedWeaponSlot,
                    weapon.Description.Id);
                return;
            }
            
            HangarService.RemoveWeaponAtAtSlot(HangarModel.SelectedCharacterSlot, HangarModel.SelectedWeaponSlot);
        }
        
        /// <summary>
        /// Linear search where the first ref with a matching slot wins; on a miss it returns false
        /// with a default value.
        /// </summary>
        private bool TryGetWeaponRefBySlot(IReadOnlyList<CharacterWeaponRef> weaponRefs, SlotNumber slot, out CharacterWeaponRef value)
        {
            foreach (var weaponRef in weaponRefs)
            {
                if (weaponRef.Slot == slot)
                {
                    value = weaponRef;
                    return true;
                }
            }

            value = default;
            return false;
        }
    }
}
