/*
 * Runs the hangar screen for one selected character. On entry it needs SelectedCharacterSlot set,
 * moves the camera to that slot's overview placement, builds the dialog, fills its weapon slots
 * and starts listening to the content-highlight controller. Button events lead to other states
 * through ChangeState, and the weapon, upgrade and unlock paths first write the selection or data
 * those states need. Removing a character runs as a coroutine whose handle blocks a second
 * removal. On exit the dialog is closed and every listener registered through _subscribeAggregator
 * is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class HangarOverviewSelectedCharacterState : BaseStateWithAnalytics
    {
        private static readonly ILog Log = LogManager.CreateLog<HangarOverviewSelectedCharacterState>();

        /// <summary>
        /// Must already carry SelectedCharacterSlot and SelectedCharacterId when the state is
        /// entered; most methods here look the character up again by that id.
        /// </summary>
        [Inject] private readonly HangarModel _hangarModel;
        [Inject] private readonly SubscribeAggregator _subscribeAggregator;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly IContentHighlightController _contentHighlight;
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly IMetaCameraManager _metaCamera;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly ISceneReferencesManager _sceneReferencesManager;
        [Inject] private readonly IHangarViewService _hangarService;
        [Inject] private readonly RentedItemPurchaseController _rentedItemPurchaseController;
        /// <summary>
        /// Null before CreateScreen and after CloseDialog; every highlight handler dereferences it,
        /// so they must only run between those two calls.
        /// </summary>
        private GuiControllerHangarOverviewCharacterScreen _screen;

        /// <summary>
        /// Non-null while a removal coroutine is running. HandleCharacterRemove checks it, so
        /// further remove clicks are ignored until the coroutine clears it.
        /// </summary>
        private ICoroutineProcessor _removeProcess;

        public HangarOverviewSelectedCharacterState(IAnalyticsClient analyticsClient) : base(analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            if (_hangarModel.SelectedCharacterSlot == null)
            {
                throw new Exception($"{GetType()}. Must be setup slot number");
            }

            // Slot Index indexes the scene's placement list directly, so the scene must define a
            // placement for every slot number that can be selected.
            var characterPlacement = _sceneReferencesManager.CurrentSceneReference.CharacterPlacements[_hangarModel.SelectedCharacterSlot.Index];
            _metaCamera.Camera.ActivateCineMachineCamera(characterPlacement.overviewCamera, false);

            // The screen is built before the highlight listeners are added, because their handlers
            // write to _screen and its widgets.
            CreateScreen();

            _subscribeAggregator.ListenEvent(_contentHighlight.WeaponWeight.OnValueChanged, OnHighlightedWeaponWeightChanged);
            _subscribeAggregator.ListenEvent(_contentHighlight.WeaponSlotForId.OnValueChanged, UpdateHighlightedContent);
            _subscribeAggregator.ListenEvent(_contentHighlight.UpgradeButtonForItem.OnValueChanged, UpdateUpgradeButtonHighlight);
            _subscribeAggregator.ListenEvent(_contentHighlight.MenuTab.OnValueChanged, UpdateBackButtonHighlight);
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            CloseDialog();
            _subscribeAggregator.Unsubscribe();
        }

        private void CreateScreen()
        {
            _screen = _guiManager.CreateDialog<GuiControllerHangarOverviewCharacterScreen, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.HangarOverviewSelectedCharacterScreen,
                ShowDialogOptions.DefaultScreenOption,
                "lobbyResourcesContext");

            FillWeapons();
            _subscribeAggregator.ListenEvent(_screen.NavigationWidget.OnClickBack, HandleClickBack);
            _subscribeAggregator.ListenEvent(_screen.OnClickSwitchCharacter, HandleClickSwitchCharacter);
            _subscribeAggregator.ListenEvent(_screen.OnClickUpgradeCharacter, HandleClickUpgradeCharacter);
            _subscribeAggregator.ListenEvent(_screen.OnClickUnlockCharacter, HandleClickUnlockCharacter);
            _subscribeAggregator.ListenEvent(_screen.WeaponsDashboard.OnClickSlot, HandleClickSlot);
            _subscribeAggregator.ListenEvent(_screen.DetailCharacterController.OnRemoveClicked, HandleCharacterRemove);
            // Listeners fire only on later value changes, so the upgrade button is synced once
            // here with the current highlight.
            UpdateUpgradeButtonHighlight();
        }

        /// <summary>
        /// An empty slot yields a null weapon id, and the selection still changes, so the next
        /// state opens with no current weapon. First throws if the clicked slot number is not among
        /// the character's equipment slots.
        /// </summary>
        private void HandleClickSlot(object sender, GameEventSimpleArg<SlotNumber> args)
        {
            var herro = _playerManager.PlayerState.Characters.GetCharacter(_hangarModel.SelectedCharacterId);
            var weaponRefs = herro.GetEquippedWeapons();

            var slot = args.Value;
            TryGetWeaponBySlot(weaponRefs, slot, out var weaponId);
            var characterWeaponSlot =
                herro.Description.WeaponSlotsForEquipment.First(x => x.Number == args.Value);

            _hangarModel.ChangeSelectedWeapon(slot, weaponId, characterWeaponSlot.Weight);
            ChangeState<HangarChangeWeaponState>();
        }

        /// <summary>
        /// Linear search where the first reference on the slot wins. It gives null and false when
        /// nothing is equipped there; callers here ignore the return value and rely on the null.
        /// </summary>
        private bool TryGetWeaponBySlot(IReadOnlyList<CharacterWeaponRef> weaponRefs, SlotNumber slot, out ItemId weaponId)
        {
            foreach (var weaponRef in weaponRefs)
            {
                if (weaponRef.Slot == slot)
                {
                    weaponId = weaponRef.WeaponId;
                    return true;
                }
            }

            weaponId = null;
            return false;
        }

        private void FillWeapons()
        {
            // SetupSlots must run before UpdateHighlightedContent, since the highlight pass walks
            // the dashboard's OrderedWeapons.
            var character = _playerManager.PlayerState.Characters.GetCharacter(_hangarModel.SelectedCharacterId);
            var slotsData = GetSlotsData(_playerManager.PlayerState, character);
            _screen.WeaponsDashboard.SetupSlots(slotsData);
            _screen.DetailCharacterController.Sync(character);
            UpdateHighlightedContent();
        }

        /// <summary>
        /// Makes one entry per equipment slot, with null for an empty slot. For example, three
        /// slots with weapons in the first and third give three entries, the middle one null. Add
        /// throws if two slots compare equal as keys. The initial capacity comes from the ability
        /// slot count and is only a sizing hint.
        /// </summary>
        private Dictionary<CharacterWeaponSlot, Weapon> GetSlotsData(JasPlayer player, Character character)
        {
            var slotsData = new Dictionary<CharacterWeaponSlot, Weapon>(character.Description.WeaponSlotsForAbilities.Count);
            var weaponRefs = character.GetEquippedWeapons();
            foreach (var slot in character.Description.WeaponSlotsForEquipment)
            {
                TryGetWeaponBySlot(player, weaponRefs, slot.Number, out var weapon);
                slotsData.Add(slot, weapon);
            }

            return slotsData;
        }

        /// <summary>
        /// Same search as the overload above, but it resolves the reference to the player's Weapon
        /// object instead of returning the id.
        /// </summary>
        private bool TryGetWeaponBySlot(JasPlayer player, IReadOnlyList<CharacterWeaponRef> weaponRefs, SlotNumber slot,
            out Weapon weapon)
        {
            foreach (var weaponRef in weaponRefs)
            {
                if (weaponRef.Slot == slot)
                {
                    weapon = player.Weapons.GetWeapon(weaponRef.WeaponId);
                    return true;
                }
            }

            weapon = null;
            return false;
        }

        private void HandleClickSwitchCharacter(object sender, GameEventArgs args)
        {
            // Hands this state's type to the character change state as its data.
            ChangeState<HangarChangeCharacterState, Type>(typeof(HangarOverviewSelectedCharacterState));
        }

        private void HandleClickUpgradeCharacter(object sender, GameEventArgs args)
        {
            // The data carries this state's type and the selected character id.
            ChangeState<UpgradeCharacterState, UpgradeItemState.Data>(
                new UpgradeItemState.Data(typeof(HangarOverviewSelectedCharacterState), _hangarModel.SelectedCharacterId));
        }
        
        private void HandleClickUnlockCharacter(object sender, GameEventArgs args)
        {
            var character = _playerManager.PlayerState.Characters.GetCharacter(_hangarModel.SelectedCharacterId);
            _rentedItemPurchaseController.ShowPurchaseConfirmation(
                Either<Character,Weapon>.Left(character),
                () => ChangeState<HangarOverviewSelectedCharacterState>());
        }

        private void HandleClickBack(object sender, GameEventArgs args)
        {
            // Dropping the back listener first stops a second back click from calling ChangeState
            // again before exit runs.
            _subscribeAggregator.UnsubscribeEvent(_screen.NavigationWidget.OnClickBack, HandleClickBack);
            ChangeState<HangarDropTeamOverviewState>();
        }

        private void HandleCharacterRemove(object sender, GameEventSimpleArg<Character> args)
        {
            if(_removeProcess != null)
                return;
            _removeProcess = _processAggregator.RegisterIEnumerateProcessor(RemoveCharacterProcess(args.Value));
        }

        /// <summary>
        /// The dialog callback sets a local flag, which is read once the dialog's yield completes.
        /// If the user declines, the guard is cleared and nothing changes. Otherwise the coroutine
        /// waits for the character to be destroyed, then refreshes the hangar slot for the
        /// character's faction. A character without a faction is logged and sends the player to the
        /// main screen instead.
        /// </summary>
        private IEnumerator RemoveCharacterProcess(Character character)
        {
            bool shouldDestroy = false;
            yield return _guiManager.ShowDestroyItemConfirmationDialog(destroyRequested =>
            {
                shouldDestroy = destroyRequested; 
            });
            if (!shouldDestroy)
            {
                _removeProcess = null;
                yield break;
            }
            yield return _playerManager.SafeDestroyCharacter(character).WaitWithCoroutine();
            if (!character.Description.Faction.TryGet(out var faction))
            {
                Log.Error($"Can't find faction for character {character.Id}!");
                ChangeState<MainScreenState>();
                yield break;
            }

            // The same selected slot is refreshed for the player state left after the destroy.
            _hangarService.UpdateSlot(_playerManager.PlayerState, faction, _hangarModel.SelectedCharacterSlot);

            _removeProcess = null;
            ChangeState<HangarDropTeamOverviewState>();
        }

        private void OnHighlightedWeaponWeightChanged(object sender, GenericEventArg<Maybe<WeaponWeight>> args)
        {
            UpdateHighlightedContent();
        }

        /// <summary>
        /// Marks at most one weapon. Walking the dashboard order, the first weapon whose weight
        /// matches the highlighted weight, or whose description id matches the highlighted slot id,
        /// is lit and all later ones are cleared. For example, with order A light, B heavy, C heavy
        /// and a heavy highlight, only B lights. Nothing lights when the character slot is not the
        /// highlighted one.
        /// </summary>
        private void UpdateHighlightedContent()
        {
            var isValidHangarSlot = IsValidCharacterSlot(out var currentCharacterId);
            // The back button state depends on the same slot check, so it is refreshed on every
            // highlight change.
            UpdateBackButtonHighlight();

            var foundHighlightedItem = false;
            var highlighedWeaponWeight = _contentHighlight.WeaponWeight.Value;
            var highlightedWeaponSlot = _contentHighlight.WeaponSlotForId.Value;
            foreach (var weaponId in _screen.WeaponsDashboard.OrderedWeapons)
            {
                var targetWeapon = _playerManager.PlayerState.Weapons.GetWeapon(weaponId);
                var weaponDescription = targetWeapon.Description;
                var shouldHighlight = isValidHangarSlot && !foundHighlightedItem &&
                                      (highlighedWeaponWeight.Is(weaponDescription.Weight) ||
                                       highlightedWeaponSlot.Is(weaponDescription.Id.Value));
                _screen.WeaponsDashboard.SetHighlighted(weaponId, shouldHighlight);
                foundHighlightedItem = foundHighlightedItem || shouldHighlight;
            }
        }
        private void UpdateUpgradeButtonHighlight()
        {
            var isValidHangarSlot = IsValidCharacterSlot(out var currentCharacterId);
            UpdateBackButtonHighlight();
            // Lit only when the highlight names this character's description id; with no value, Is
            // gives false.
            var shouldHighlight = isValidHangarSlot && _contentHighlight.UpgradeButtonForItem.Value.Is(currentCharacterId);
            _screen.SetUpgradeButtonHighlight(shouldHighlight);
        }

        /// <summary>
        /// The id passed out is the character's description id, not its item id. The slot counts as
        /// valid when no drop-team slot is highlighted or the highlight names this character.
        /// </summary>
        private bool IsValidCharacterSlot(out string currentCharacterId)
        {
            currentCharacterId = _playerManager.PlayerState.Characters.GetCharacter(_hangarModel.SelectedCharacterId).Description.Id.Value;
            return !_contentHighlight.DropTeamSlot.Value.HasValue ||
                   _contentHighlight.DropTeamSlot.Value.Is(currentCharacterId);
        }

        /// <summary>
        /// Lit when the highlight targets another character or a menu tab other than Hangar. With
        /// no highlight values set, both checks pass and the button stays unlit.
        /// </summary>
        private void UpdateBackButtonHighlight()
        {
            var menuTabValue = _contentHighlight.MenuTab.Value;
            var isValidHangarState = !menuTabValue.HasValue ||
                                     menuTabValue.Is(UI.LobbyMainScreen.LobbyMenuTab.Hangar);
            var isValidCharacterSlot = IsValidCharacterSlot(out var currentCharacterId);
            _screen.NavigationWidget.SetBackButtonHighlight(!isValidCharacterSlot || !isValidHangarState);
        }

        private void CloseDialog()
        {
            // The null check makes repeated calls harmless once the screen has been closed.
            if (_screen == null)
            {
                return;
            }
            // Only these three screen listeners are removed here; the rest are cleared by
            // _subscribeAggregator.Unsubscribe in CustomExit.
            _subscribeAggregator.UnsubscribeEvent(_screen.NavigationWidget.OnClickBack, HandleClickBack);
            _subscribeAggregator.UnsubscribeEvent(_screen.OnClickSwitchCharacter, HandleClickSwitchCharacter);
            _subscribeAggregator.UnsubscribeEvent(_screen.WeaponsDashboard.OnClickSlot, HandleClickSlot);
            _screen.Close();
            _screen = null;
        }
    }
}
