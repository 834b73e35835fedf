/*
 * Drives the hangar screen where the player picks a weapon for one weapon slot of the selected
 * character. On enter, it opens the change-weapon dialog and fills its dashboard with the player's
 * weapons of the slot's weight and the character's faction. It also points the camera at the slot
 * and marks the slot as selected. Picking an entry only swaps the 3D preview; equipping or
 * destroying runs as a coroutine that sends a command and waits for its task, while the shared
 * _inputBlock flag turns away clicks. Content-highlight values drive the equip, upgrade,
 * back-button and list highlights, and on exit the preview slot is rebuilt from the character's
 * saved equipment.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class HangarChangeWeaponState : BaseStateWithAnalytics
    {
        private static readonly ILog Log = LogManager.CreateLog<HangarChangeWeaponState>();

        [Inject] private readonly IMetaCameraManager _metaCamera;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly IHangarViewService _hangarService;
        [Inject] private readonly HangarModel _hangarModel;
        [Inject] private readonly IMetaTutorialEventsAggregator _metaTutorialEvents;
        [Inject] private readonly IContentHighlightController _highlightController;
        /// <summary>
        /// Same interface type as _highlightController; equip-button, weapon-id and weight targets
        /// are read through that field, and upgrade, menu-tab and team-slot targets through this
        /// one.
        /// </summary>
        [Inject] private readonly IContentHighlightController _contentHighlight;
        [Inject] private readonly SubscribeAggregator _subscribeAggregator;
        [Inject] private readonly RentedItemPurchaseController _rentedItemPurchaseController;

        public GameEvent<GameEventArgs> OnToSubscriptionShopRequest { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnToCurrencyShopRequest { get; } = new GameEvent<GameEventArgs>();

        /// <summary>
        /// Set while an equip, destroy or upgrade transition is pending; every click handler
        /// returns at once while it is true.
        /// </summary>
        private bool _inputBlock = false;
        private GuiControllerHangarChangeWeaponScreen _screen;
        /// <summary>
        /// Non-null while a destroy flow is running; RemoveWeaponProcess sets it back to null on
        /// each of its three exits.
        /// </summary>
        private ICoroutineProcessor _removeWeaponProcess;

        /// <summary>
        /// Dependencies arrive through field injection after construction, so none of them may be
        /// used in this constructor.
        /// </summary>
        public HangarChangeWeaponState(IAnalyticsClient analyticsClient) : base(analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();

            // The screen is created before the checks below. If a check fails, the dialog stays
            // open, but the camera is not moved, the slot is not marked, _inputBlock is not reset
            // and the highlight listeners are not attached.
            var metaViewEntity = _hangarService.GetViewEntityBySlot(_hangarModel.SelectedCharacterSlot);

            CreateScreen();

            if (!metaViewEntity.TryGetWeaponSlot(_hangarModel.SelectedWeaponSlot, out var weaponSlot))
            {
                var message = $"Not found weapon slot for meta character: {metaViewEntity.gameObject.name}";
                Log.Write(LogLevel.Error, message);
                Debug.LogError(message);
                return;
            }

            if (weaponSlot.overviewCamera == null)
            {
                var message = $"Not found weapon camera. Character: {metaViewEntity.gameObject.name}, " +
                              $"Slot: {weaponSlot.number}. Please setup camera";
                Log.Write(LogLevel.Error, message);
                Debug.LogError(message);
                return;
            }

            _metaCamera.Camera.ActivateCineMachineCamera(weaponSlot.overviewCamera, false);
            ChangeSelectWeapon(true);

            // The upgrade click and a successful equip leave the state with the flag still set,
            // and CustomExit does not clear it, so it is reset on each enter that gets this far.
            _inputBlock = false;

            // Attached only after the screen exists, because every highlight handler writes to
            // _screen.
            _subscribeAggregator.ListenEvent(_highlightController.EquipButtonFor.OnValueChanged, UpdateEquipButtonHighlight);
            _subscribeAggregator.ListenEvent(_highlightController.WeaponId.OnValueChanged, UpdateHighlightedContent);
            _subscribeAggregator.ListenEvent(_contentHighlight.UpgradeButtonForItem.OnValueChanged, UpdateUpgradeButtonHighlight);
            _subscribeAggregator.ListenEvent(_contentHighlight.MenuTab.OnValueChanged, UpdateBackButtonHighlight);
        }

        protected override void CustomExit()
        {
            base.CustomExit();

            // Restore runs before deselecting, so a weapon that was only previewed is swapped back
            // out. If the restore empties the slot, ChangeSelectWeapon then finds no weapon and
            // skips the unmark.
            RestoreWeaponSlot();
            ChangeSelectWeapon(false);
            CloseDialog();

            _subscribeAggregator.Unsubscribe();
            _processAggregator.UnInit();
        }

        private void ChangeSelectWeapon(bool selected)
        {
            // An empty 3D slot is left alone; selection is only toggled on a weapon that is
            // actually placed there.
            if (_hangarService.CheckHasWeaponOnCharacterSlot(_hangarModel.SelectedCharacterSlot, _hangarModel.SelectedWeaponSlot))
            {
                _hangarService.ChangeSelectWeapon(_hangarModel.SelectedCharacterSlot, _hangarModel.SelectedWeaponSlot, selected);
            }
        }

        private void CreateScreen()
        {
            // Everything below and every handler reads _screen, so the dialog must exist before
            // FillWeapons or any highlight update runs.
            _screen = _guiManager.CreateDialog<GuiControllerHangarChangeWeaponScreen, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.HangarChangeWeaponScreen, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
            FillWeapons(_hangarModel.SelectedWeaponWeight);

            _subscribeAggregator.ListenEvent(_screen.NavigationWidget.OnClickBack, HandleClickBack);
            _subscribeAggregator.ListenEvent(_screen.OnClickChangeWeapon, HandleClickChangeWeapon);
            _subscribeAggregator.ListenEvent(_screen.OnClickUpgrade, HandleClickUpgrade);
            _subscribeAggregator.ListenEvent(_screen.OnClickBuyWeapon, HandleBuyWeapon);
            _subscribeAggregator.ListenEvent(_screen.WeaponsDashboard.OnSelectWeapon, HandleSelectWeapon);
            _subscribeAggregator.ListenEvent(_screen.DetailWeaponDescriptionWidget.OnRemoveClicked, HandleRemoveWeapon);

            // Sets the upgrade highlight from the current value, before any change notification
            // has arrived.
            UpdateUpgradeButtonHighlight();
        }

        /// <summary>
        /// Offers the weapon shown in the detail widget as the weapon side of the
        /// character-or-weapon value; the completion callback asks for this same state again.
        /// </summary>
        private void HandleBuyWeapon()
        {
            if (_inputBlock)
                return;

            var weapon = _screen.DetailWeaponDescriptionWidget.CurrentWeapon;
            _rentedItemPurchaseController.ShowPurchaseConfirmation(
                Either<Character, Weapon>.Right(weapon),
                () => ChangeState<HangarChangeWeaponState>());
        }

        /// <summary>
        /// Only a preview: it syncs the details and swaps the model in the 3D slot but sends no
        /// command. Equipment changes only through EquipWeaponProcess, and CustomExit undoes the
        /// preview otherwise.
        /// </summary>
        private void HandleSelectWeapon(object sender, GameEventSimpleArg<ItemId> args)
        {
            if (_inputBlock)
            {
                return;
            }

            ChangeSelectWeapon(true);
            _screen.ChangeHasSelectionState(true);

            var weaponModel = _playerManager.PlayerState.Weapons.GetWeapon(args.Value);

            _screen.DetailWeaponDescriptionWidget.Sync(weaponModel);
            _hangarService.ReplaceWeaponAtSlot(
                _hangarModel.SelectedCharacterSlot,
                _hangarModel.SelectedWeaponSlot,
                weaponModel.Description.Id);

            UpdateEquipButtonHighlight();
            UpdateUpgradeButtonHighlight();
        }

        /// <summary>
        /// Ignores any previewed weapon and reads the character's saved equipment: the weapon
        /// equipped in this slot is placed back, or the slot is emptied if there is none.
        /// </summary>
        private void RestoreWeaponSlot()
        {
            var playerState = _playerManager.PlayerState;
            var weaponRefs = playerState.Characters.GetCharacter(_hangarModel.SelectedCharacterId).GetEquippedWeapons();

            if (TryGetWeaponRefBySlot(weaponRefs, _hangarModel.SelectedWeaponSlot, out var weaponRef))
            {
                var weapon = playerState.Weapons.GetWeapon(weaponRef.WeaponId);
                _hangarService.ReplaceWeaponAtSlot(
                    _hangarModel.SelectedCharacterSlot,
                    _hangarModel.SelectedWeaponSlot,
                    weapon.Description.Id);
            }
            else
            {
                _hangarService.RemoveWeaponAtAtSlot(_hangarModel.SelectedCharacterSlot, _hangarModel.SelectedWeaponSlot);
            }
        }

        /// <summary>
        /// Linear search for the first ref with a matching slot; with no match, value is default
        /// and the result is false.
        /// </summary>
        private bool TryGetWeaponRefBySlot(
            IReadOnlyList<CharacterWeaponRef> weaponRefs,
            SlotNumber slot,
            out CharacterWeaponRef value)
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

        /// <summary>
        /// The weapon in SelectedWeaponId, when set, goes first in the list; after it come weapons
        /// that are not abilities, match the given weight and the character's faction, and are not
        /// reported as equipped.
        /// </summary>
        private void FillWeapons(WeaponWeight weight)
        {
            var hasSelectedWeapon = _hangarModel.SelectedWeaponId != null;
            var selectedId = _hangarModel.SelectedWeaponId;
            var weaponsToRender = new List<Weapon>();
            Weapon currentWeapon = null;

            if (hasSelectedWeapon)
            {
                currentWeapon = _playerManager.PlayerState.Weapons.GetWeapon(selectedId);
                weaponsToRender.Add(currentWeapon);
            }

            var characterModel = _playerManager.PlayerState.Characters.GetCharacter(_hangarModel.SelectedCharacterId);

            var availableWeaponsForSelect = _playerManager.PlayerState.Weapons
                .Where(weapon => !weapon.Description.IsAbility)
                .Where(weapon => weapon.Description.Weight == weight)
                .Where(weapon => weapon.Faction == characterModel.Faction)
                .Where(weapon => !weapon.IsEquipped(out _));

            // Booleans sort false before true. With a subscription, levels 5 rented, 3 owned and 3
            // rented order as rented 5, rented 3, owned 3. Without a subscription, owned 3 and
            // owned 1 come before rented 5.
            if (_playerManager.HasActiveSubscription())
            {
                availableWeaponsForSelect = availableWeaponsForSelect.OrderByDescending(weapon => weapon.Level()).ThenByDescending(weapon => weapon.IsRented());
            }
            else
            {
                availableWeaponsForSelect = availableWeaponsForSelect.OrderBy(weapon => weapon.IsRented()).ThenByDescending(weapon => weapon.Level());
            }

            weaponsToRender.AddRange(availableWeaponsForSelect);

            var weaponsDashboard = _screen.WeaponsDashboard;
            weaponsDashboard.AddWeapons(weaponsToRender);
            weaponsDashboard.ChangeActiveSelectInput(true);

            // With no equipped weapon, the screen starts in its no-selection state until
            // HandleSelectWeapon switches it on.
            _screen.ChangeHasSelectionState(hasSelectedWeapon);

            if (hasSelectedWeapon)
            {
                weaponsDashboard.SetEquipped(selectedId);
                weaponsDashboard.Select(selectedId);
                _screen.DetailWeaponDescriptionWidget.Sync(currentWeapon);
            }

            // Runs during CreateScreen, so list highlights first reflect the highlight values at
            // dialog creation.
            UpdateHighlightedContent();
        }

        /// <summary>
        /// The flag is set before registering, so repeated clicks while the command runs are
        /// ignored; EquipWeaponProcess clears it whether the task succeeds or not.
        /// </summary>
        private void HandleClickChangeWeapon(object sender, GameEventArgs args)
        {
            if (_inputBlock)
            {
                return;
            }

            _inputBlock = true;
            _processAggregator.RegisterIEnumerateProcessor(EquipWeaponProcess());
        }

        private void HandleClickUpgrade(object sender, GameEventArgs args)
        {
            if (_inputBlock)
            {
                return;
            }

            _inputBlock = true;
            // The flag stays set while leaving; the data carries this state's type together with
            // the weapon id chosen on the dashboard.
            ChangeState<UpgradeWeaponState, UpgradeItemState.Data>(
                new UpgradeItemState.Data(typeof(HangarChangeWeaponState),
                _screen.WeaponsDashboard.SelectedWeaponId));
        }

        private IEnumerator EquipWeaponProcess()
        {
            // Ids are captured before the first yield, so changes to the model or dashboard while
            // waiting do not alter the command sent.
            var metaCharacterId = _hangarModel.SelectedCharacterId;
            var characterSlot = _hangarModel.SelectedCharacterSlot;
            var weaponId = _screen.WeaponsDashboard.SelectedWeaponId;
            var selectedSlot = _hangarModel.SelectedWeaponSlot;

            var command = EquipWeaponCommand.Create(metaCharacterId, weaponId, selectedSlot);
            var commandTask = _playerManager.ExecuteCommand(command);

            yield return commandTask.WaitWithCoroutine();

            // Cleared before the success check, so a failed command leaves the player on this
            // screen with input enabled and the preview unchanged.
            _inputBlock = false;

            if (commandTask.IsCompletedSuccessfully)
            {
                var character = commandTask.Result.Characters.GetCharacter(_hangarModel.SelectedCharacterId);
                // After a successful equip the slot is expected to be filled in the returned
                // state; First throws if no ref has this slot.
                var characterWeaponRef = character.GetEquippedWeapons().First(x => x.Slot == selectedSlot);
                var weaponMetaModel = _playerManager.PlayerState.Weapons.GetWeapon(characterWeaponRef.WeaponId);
                _hangarService.ReplaceWeaponAtSlot(characterSlot, selectedSlot, weaponMetaModel.Description.Id);
                _screen.WeaponsDashboard.SetEquipped(weaponId);
                _metaTutorialEvents.NotifyWeaponEquip(character.Description.Id, weaponMetaModel.Description.Id);

                ChangeState<HangarOverviewSelectedCharacterState>();
            }
        }

        private void HandleRemoveWeapon(object sender, GameEventSimpleArg<Weapon> args)
        {
            if (_inputBlock)
            {
                return;
            }

            if (_removeWeaponProcess != null)
            {
                // защита от многократного нажатия кн. удаления пока есть диалог
                return;
            }

            // The flag is set here, and each exit of RemoveWeaponProcess clears it together with
            // the process handle; otherwise every later click would stay blocked.
            _inputBlock = true;
            _removeWeaponProcess = _processAggregator.RegisterIEnumerateProcessor(RemoveWeaponProcess(args.Value));
        }

        private IEnumerator RemoveWeaponProcess(Weapon weapon)
        {
            // check if any character has this weapon equipped. If true show error dialog
            if (weapon.IsEquipped(out _))
            {
                yield return _guiManager.ShowErrorDialog(
                    "equipped_item",
                    "can_not_destroy_equipped_item_description");

                _removeWeaponProcess = null;
                _inputBlock = false;
                yield break;
            }

            var shouldDestroy = false;
            // The callback writes the captured local, which is read only after the dialog's yield
            // returns; if the callback never runs, it stays false and nothing is destroyed.
            yield return _guiManager.ShowDestroyItemConfirmationDialog(destroyRequested => { shouldDestroy = destroyRequested; });
            if (!shouldDestroy)
            {
                _removeWeaponProcess = null;
                _inputBlock = false;
                yield break;
            }

            var command = DestroyItemCommand.Create(weapon);
            var commandTask = _playerManager.ExecuteCommand(command);

            yield return commandTask.WaitWithCoroutine();

            // The state is reloaded whatever the command's outcome. If the destroyed weapon was
            // the equipped one, the selected id is cleared first, so FillWeapons does not look it
            // up.
            _removeWeaponProcess = null;
            _inputBlock = false;

            if (weapon.Id == _hangarModel.SelectedWeaponId)
            {
                _hangarModel.SelectedWeaponId = null;
            }

            ChangeState<HangarChangeWeaponState>();
        }

        private void HandleClickBack(object sender, GameEventArgs args)
        {
            if (_inputBlock)
            {
                return;
            }

            // Removing this listener before the transition means a second back click during the
            // change cannot start another one.
            _subscribeAggregator.UnsubscribeEvent(_screen.NavigationWidget.OnClickBack, HandleClickBack);
            ChangeState<HangarOverviewSelectedCharacterState>();
        }

        private void UpdateEquipButtonHighlight()
        {
            // The && chain short-circuits, so GetWeapon is never called with a null selected id.
            bool hasHightlight = _screen.WeaponsDashboard.SelectedWeaponId != null
                && IsValidWeaponSlotForHighlight()
                && _highlightController.EquipButtonFor.Value.Is(_playerManager.PlayerState.Weapons.GetWeapon(_screen.WeaponsDashboard.SelectedWeaponId).Description.Id.Value);

            _screen.SetEquipButtonHighlight(hasHightlight);
        }

        private void UpdateHighlightedContent()
        {
            var hasValidWeaponWeight = IsValidWeaponSlotForHighlight();

            UpdateBackButtonHighlight();

            var hasHighlightedWeapon = false;
            var weaponIdToHighlight = _highlightController.WeaponId.Value;
            // At most one entry is highlighted: the first, in dashboard order, whose description
            // id matches; later entries with the same description id are cleared.
            foreach (var weaponId in _screen.WeaponsDashboard.OrderedWeapons)
            {
                var weaponIdle = _playerManager.PlayerState.Weapons.GetWeapon(weaponId);
                var hasHighlight = hasValidWeaponWeight
                    && !hasHighlightedWeapon
                    && weaponIdToHighlight.Is(weaponIdle.Description.Id.Value);

                _screen.WeaponsDashboard.SetHighlighted(weaponId, hasHighlight);
                hasHighlightedWeapon |= hasHighlight;
            }
        }

        /// <summary>
        /// Checks run in order. A non-matching character slot gives false, and a weight target, if
        /// set, decides alone. With no weight target, an empty slot qualifies, and a per-slot
        /// weapon target must match the equipped weapon. For example, no weight target, an equipped
        /// weapon and a slot target naming another weapon gives false.
        /// </summary>
        private bool IsValidWeaponSlotForHighlight()
        {
            if (!IsValidCharacterSlot())
            {
                return false;
            }

            var weaponWeight = _highlightController.WeaponWeight.Value;
            if (weaponWeight.HasValue)
            {
                return weaponWeight.Is(_hangarModel.SelectedWeaponWeight);
            }

            if (_hangarModel.SelectedWeaponId == null)
            {
                return true;
            }

            var weaponId = _highlightController.WeaponSlotForId.Value;
            if (weaponId.HasValue)
            {
                var weapon = _playerManager.PlayerState.Weapons.GetWeapon(_hangarModel.SelectedWeaponId);
                return weaponId.Is(weapon.Description.Id.Value);
            }

            return true;
        }

        private void UpdateUpgradeButtonHighlight()
        {
            // The back-button update is bundled here, so it also runs when only the upgrade target
            // changes.
            var hasValidSlot = IsValidCharacterSlot();
            UpdateBackButtonHighlight();
            
            bool hasHighlight = _screen.WeaponsDashboard.SelectedWeaponId != null
                && hasValidSlot
                && _contentHighlight.UpgradeButtonForItem.Value.Is(_playerManager.PlayerState.Weapons
                    .GetWeapon(_screen.WeaponsDashboard.SelectedWeaponId).Description.Id.Value);

            _screen.SetUpgradeButtonHighlight(hasHighlight);
        }

        /// <summary>
        /// True when no team slot is targeted, or when the targeted id equals the selected
        /// character's description id.
        /// </summary>
        private bool IsValidCharacterSlot()
        {
            var characterId = _playerManager.PlayerState.Characters.GetCharacter(_hangarModel.SelectedCharacterId)
                .Description.Id.Value;
            return !_contentHighlight.DropTeamSlot.Value.HasValue ||
                _contentHighlight.DropTeamSlot.Value.Is(characterId);
        }

        private void UpdateBackButtonHighlight()
        {
            var menuTab = _contentHighlight.MenuTab.Value;
            var hasValidMenuTab = !menuTab.HasValue || menuTab.Is(LobbyMenuTab.Hangar);
            // The back button is lit to lead the player out when the highlight targets another
            // character or a menu tab other than Hangar; with neither target set it stays plain.
            var hasBackButtonHighlight = !IsValidCharacterSlot() || !hasValidMenuTab;
            _screen.NavigationWidget.SetBackButtonHighlight(hasBackButtonHighlight);
        }

        private void CloseDialog()
        {
            // Returns at once when no dialog exists; _screen is nulled after closing, so a second
            // call does nothing.
            if (_screen == null)
            {
                return;
            }

            _subscribeAggregator.UnsubscribeEvent(_screen.NavigationWidget.OnClickBack, HandleClickBack);
            _subscribeAggregator.UnsubscribeEvent(_screen.OnClickChangeWeapon, HandleClickChangeWeapon);
            _subscribeAggregator.UnsubscribeEvent(_screen.WeaponsDashboard.OnSelectWeapon, HandleSelectWeapon);

            _screen.Close();
            _screen = null;
        }
    }
}
