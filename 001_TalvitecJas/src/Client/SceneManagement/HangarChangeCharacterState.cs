/*
 * Runs the hangar screen where the player picks a character for the already selected slot. On
 * entry it points the camera at that slot's placement, opens the change-character dialog,
 * subscribes its handlers through the subscribe aggregator and fills the dashboard with the
 * faction's characters. Selecting a card previews it in the slot. Equipping sends an
 * EquipCharacterCommand and then moves to the state set by SetStateData, and removing asks for
 * confirmation, destroys the character and reloads. Handlers share the _inputBlock flag, which
 * ignores input while a coroutine runs; exit restores the slot, closes the dialog and
 * unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class HangarChangeCharacterState : BaseStateWithAnalytics, IStateDataReceiver<Type>
    {
        [Inject] private readonly HangarModel _hangarModel;
        [Inject] private readonly SubscribeAggregator _subscribeAggregator;
        [Inject] private readonly FactionViewService _factionViewService;
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly IHangarViewService _hangarService;
        [Inject] private readonly IMetaCameraManager _metaCamera;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly ISceneReferencesManager _sceneReferencesManager;
        [Inject] private readonly IContentHighlightController _contentHighlight;
        [Inject] private readonly IMetaTutorialEventsAggregator _metaTutorialEventsAggregator;
        [Inject] private readonly RentedItemPurchaseController _rentedItemPurchaseController;

        private static readonly ILog Log = LogManager.CreateLog<HangarChangeCharacterState>();

        /// <summary>
        /// Dialog opened in CreateScreen; CloseDialog sets it to null and uses that null to skip a
        /// second close.
        /// </summary>
        private GuiControllerHangarChangeCharacterScreen _screen;
        /// <summary>
        /// Non-null while a removal coroutine is in progress, so a second remove click is ignored
        /// until an exit path of RemoveCharacterProcess clears it.
        /// </summary>
        private ICoroutineProcessor _removeProcess;

        /// <summary>
        /// Target state for both a successful equip and the back button; it only comes from
        /// SetStateData.
        /// </summary>
        private Type _nextState;
        /// <summary>
        /// Starts true so handlers ignore input before CustomEnter clears it; each coroutine sets
        /// it back to false when it ends.
        /// </summary>
        private bool _inputBlock = true;

        public GameEvent<GameEventArgs> OnToSubscriptionShopRequest { get; } = new();
        public GameEvent<GameEventArgs> OnToCurrencyShopRequest { get; } = new();

        public HangarChangeCharacterState(IAnalyticsClient analyticsClient) : base(analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            _inputBlock = false;
            // The slot index picks the camera placement below and is the target of every equip, so
            // entering without a slot is an error.
            if (_hangarModel.SelectedCharacterSlot == null)
            {
                throw new Exception($"{GetType()}. Must be setup slot number");
            }

            HangarCharacterPlacement characterPlacement = _sceneReferencesManager.CurrentSceneReference.CharacterPlacements[
                _hangarModel.SelectedCharacterSlot.Index];

            // Switches the Cinemachine view to the overview camera of the placement at the
            // selected slot's index.
            _metaCamera.Camera.ActivateCineMachineCamera(characterPlacement.overviewCamera);

            JasPlayer playerModel = _playerManager.PlayerState;
            Faction faction = _factionViewService.CurrentFaction.Value;

            CreateScreen(playerModel, faction);
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            // Updates the slot from the player state and current faction, so it reflects the
            // player state rather than a preview placed by HandleSelectCharacter.
            RestoreSlot();
            CloseDialog();
            // Called after CloseDialog, releasing the listeners registered in CreateScreen.
            _subscribeAggregator.Unsubscribe();
        }

        private void HandleSelectCharacter(object sender, GameEventSimpleArg<Talvitec.Meta.Engine.Core.Engine.Model.ItemId> args)
        {
            if (_inputBlock)
            {
                return;
            }

            // A null id means the dashboard has no selected card.
            var hasSelection = args.Value != null;
            // The buy button is cleared first, so it stays off when nothing is selected and is
            // only turned back on for a rented character.
            _screen.SetBuyButtonState(false);
            if (hasSelection)
            {
                Character character = _playerManager.PlayerState.Characters.GetCharacter(args.Value);
                // Previews the chosen character in the slot without sending any command; the equip
                // itself happens only in EquipCharacterProcess.
                _hangarService.ReplaceCharacterAtSlot(_hangarModel.SelectedCharacterSlot, character);
                _screen.DetailCharacterController.Sync(character);
                _screen.SetBuyButtonState(character.IsRented());
            }

            _screen.ChangeHasSelectionState(hasSelection);

            // Both button highlights depend on the selected card, so they are recomputed after
            // every selection change.
            UpdateEquipButtonHighlight();
            UpdateUpgradeButtonHighlight();
        }

        private void HandleSwitchCharacter(object sender, GameEventArgs args)
        {
            if (_inputBlock)
            {
                return;
            }

            // Blocks further input until the equip coroutine finishes.
            _inputBlock = true;
            _processAggregator.RegisterIEnumerateProcessor(EquipCharacterProcess());
        }

        private IEnumerator EquipCharacterProcess()
        {
            // Slot and character id are read once when the coroutine starts, so a later selection
            // change does not alter the command being sent.
            SlotNumber currentSlot = _hangarModel.SelectedCharacterSlot;
            Talvitec.Meta.Engine.Core.Engine.Model.ItemId characterId = _screen.CharactersDashboard.SelectedCharacterId;

            // Looked up before the command runs and used afterwards only for the tutorial
            // notification.
            Maybe<Character> maybeCharacter = _playerManager.PlayerState.Characters.FindCharacter(characterId);

            var command = EquipCharacterCommand.Create(characterId, currentSlot);
            var task = _playerManager.ExecuteCommand(command);
            yield return TasksUtils.WaitWithCoroutine(task);

            // Input is unblocked on success and failure alike; on failure the state stays open
            // with the same selection, so the player can try again.
            _inputBlock = false;
            if (task.IsCompletedSuccessfully)
            {
                // The hangar model is updated only after the command succeeded, then the state
                // moves on to _nextState.
                _hangarModel.ChangeSelectedCharacter(currentSlot, characterId);
                ChangeState(_nextState);
                if (maybeCharacter.TryGet(out Character character))
                {
                    _metaTutorialEventsAggregator.NotifyCharacterEquip(character.Description.Id.Value);
                }
            }
        }

        private void RestoreSlot()
        {
            _hangarService.UpdateSlot(_playerManager.PlayerState, _factionViewService.CurrentFaction.Value,
                                      _hangarModel.SelectedCharacterSlot);
        }

        private void CreateScreen(JasPlayer playerModel, Faction faction)
        {
            _screen = _guiManager.CreateDialog<GuiControllerHangarChangeCharacterScreen,
                GuiComponentedView, ModelsComponentContainer>(
                GuiMap.HangarChangeCharacterScreen, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");

            _subscribeAggregator.ListenEvent(_screen.NavigationWidget.OnClickBack,
                                             HandleClickBack);

            _subscribeAggregator.ListenEvent(_screen.OnSwitchCharacter, HandleSwitchCharacter);
            _subscribeAggregator.ListenEvent(_screen.OnBuyCharacter, HandleBuyCharacter);
            _subscribeAggregator.ListenEvent(_screen.CharactersDashboard.OnSelectCharacter, HandleSelectCharacter);
            _subscribeAggregator.ListenEvent(_screen.DetailCharacterController.OnRemoveClicked,
                                             HandleRemoveCharacter);
            _subscribeAggregator.ListenEvent(_contentHighlight.CharacterId.OnValueChanged,
                                             UpdateCharacterCardsHighlight);
            _subscribeAggregator.ListenEvent(_contentHighlight.EquipButtonFor.OnValueChanged, UpdateEquipButtonHighlight);
            _subscribeAggregator.ListenEvent(_contentHighlight.UpgradeButtonForItem.OnValueChanged, UpdateUpgradeButtonHighlight);
            // Handlers are registered before the dashboard is filled, and the three highlight
            // updates run once at the end, so the first view matches the current highlight values.
            CreateUiCharacters(playerModel, faction);
            UpdateCharacterCardsHighlight();
            UpdateEquipButtonHighlight();
            UpdateUpgradeButtonHighlight();
        }

        private void CreateUiCharacters(JasPlayer playerModel, Faction faction)
        {
            // hasSelectedCharacter remembers whether the slot already holds a character, while
            // hasSelection may later become true by picking the first other character.
            var hasSelectedCharacter = _hangarModel.SelectedCharacterId != null;
            var hasSelection = hasSelectedCharacter;
            Character selectedCharacter = default;
            var allCharacters = new List<Character>();
            if (hasSelection)
            {
                selectedCharacter = playerModel.Characters.GetCharacter(_hangarModel.SelectedCharacterId);
                // The slot's current character, if any, is always the first card.
                allCharacters.Add(selectedCharacter);
            }

            IOrderedEnumerable<Character> otherCharacters;
            // With a subscription, unequipped characters are ordered by level descending, with
            // rented ones first within a level; without one, owned characters come before rented
            // ones and each group is ordered by level. For A (level 5, owned), B (level 5, rented)
            // and C (level 3, owned), that gives B, A, C with a subscription and A, C, B without.
            if (_playerManager.HasActiveSubscription())
            {
                otherCharacters = playerModel.Characters.GetCharactersOf(faction)
                                             .Where(character => !character.IsEquipped())
                                             .OrderByDescending(character => character.Level)
                                             .ThenByDescending(character => character.IsRented());
            }
            else
            {
                otherCharacters = playerModel.Characters.GetCharactersOf(faction)
                                             .Where(character => !character.IsEquipped())
                                             .OrderBy(character => character.IsRented())
                                             .ThenByDescending(character => character.Level);
            }

            foreach (Character character in otherCharacters)
            {
                // Skips a character already added, so the slot's character never appears twice.
                if (allCharacters.FirstOrDefault(x => x.Id == character.Id) != null)
                {
                    continue;
                }

                // When the slot was empty, the first character in the sorted order becomes the
                // selection.
                if (!hasSelection)
                {
                    hasSelection = true;
                    selectedCharacter = character;
                }

                allCharacters.Add(character);
            }

            foreach (Character character in allCharacters)
            {
                _screen.CharactersDashboard.AddCharacter(character);
            }

            _screen.ChangeHasSelectionState(hasSelection);
            if (hasSelection)
            {
                _screen.CharactersDashboard.Select(selectedCharacter.Id);
                _screen.SetBuyButtonState(selectedCharacter.IsRented());
            }

            // Only a character that was already in the slot gets the equipped mark, not one picked
            // by the fallback above.
            if (hasSelectedCharacter)
            {
                _screen.CharactersDashboard.SetEquipped(_hangarModel.SelectedCharacterId);
            }
        }

        private void HandleClickBack(object sender, GameEventArgs args)
        {
            if (_inputBlock)
            {
                return;
            }

            // Unsubscribed before the state change, so a repeated click cannot request the
            // transition twice.
            _subscribeAggregator.UnsubscribeEvent(_screen.NavigationWidget.OnClickBack,
                                                  HandleClickBack);

            ChangeState(_nextState);
        }

        private void CloseDialog()
        {
            // Guards against closing twice, since CustomExit calls this however the screen ended
            // up.
            if (_screen == null)
            {
                return;
            }

            _subscribeAggregator.UnsubscribeEvent(_screen.NavigationWidget.OnClickBack,
                                                  HandleClickBack);
            _screen.Close();
            _screen = null;
        }

        private void HandleRemoveCharacter(object sender, GameEventSimpleArg<Character> args)
        {
            if (_inputBlock)
            {
                return;
            }

            // Only one removal runs at a time.
            if (_removeProcess != null)
            {
                return;
            }

            _inputBlock = true;
            _removeProcess = _processAggregator.RegisterIEnumerateProcessor(RemoveCharacterProcess(args.Value));
        }

        private IEnumerator RemoveCharacterProcess(Character character)
        {
            var shouldDestroy = false;
            // The dialog reports its answer through the callback, which writes the captured local
            // that is read after the yield.
            yield return _guiManager.ShowDestroyItemConfirmationDialog(destroyRequested => shouldDestroy = destroyRequested
            );

            // Declined: both flags are cleared and nothing else changes.
            if (!shouldDestroy)
            {
                _removeProcess = null;
                _inputBlock = false;
                yield break;
            }

            // Waits for the destroy task; the code after it runs whatever the task's outcome.
            yield return TasksUtils.WaitWithCoroutine(_playerManager.SafeDestroyCharacter(character));

            _removeProcess = null;
            _inputBlock = false;

            Faction currentFaction = _factionViewService.CurrentFaction.Value;
            // If the faction still has an unequipped character, the state is re-entered to rebuild
            // the list; otherwise there is nothing left to pick, and the flow goes to the drop
            // team overview.
            if (_playerManager.PlayerState.Characters.GetCharactersOf(currentFaction).Any(x => !x.IsEquipped()))
            {
                ChangeState<HangarChangeCharacterState>();
            }
            else
            {
                ChangeState<HangarDropTeamOverviewState>();
            }
        }

        private void HandleBuyCharacter(object sender, GameEventArgs args)
        {
            if (_inputBlock)
            {
                return;
            }

            // The character whose card is selected is the one offered for purchase.
            Talvitec.Meta.Engine.Core.Engine.Model.ItemId characterId = _screen.CharactersDashboard.SelectedCharacterId;
            Maybe<Character> maybeCharacter = _playerManager.PlayerState.Characters.FindCharacter(characterId);
            if (!maybeCharacter.TryGet(out Character character))
            {
                // Logged and ignored when the selected id is not among the player's characters.
                Log.Error($"Can't find selected character `{characterId}");
                return;
            }

            // Passes a callback that re-enters this state, so the screen is rebuilt from the
            // player state.
            _rentedItemPurchaseController.ShowPurchaseConfirmation(Either<Character, Weapon>.Left(character),
                                                                   ChangeState<HangarChangeCharacterState>);
        }

        /// <summary>
        /// Receives the state to move to after an equip or back click; it must be set before either
        /// happens.
        /// </summary>
        public void SetStateData(Type nextState)
        {
            _nextState = nextState;
        }

        private void UpdateCharacterCardsHighlight()
        {
            // All highlights are reset first, so clearing the highlight id leaves no card lit.
            _screen.CharactersDashboard.ResetHighlightForAll();

            if (!_contentHighlight.CharacterId.Value.TryGet(out string charId))
            {
                return;
            }

            // Checks each of the player's characters by description id, ignoring case, so a
            // highlight id of "scout" matches a description id "Scout".
            foreach (Character character in _playerManager.PlayerState.Characters)
            {
                var hasHighlight = character.Description.Id.Value.Equals(charId, StringComparison.InvariantCultureIgnoreCase);
                _screen.CharactersDashboard.SetHighlight(character.Id, hasHighlight);
            }
        }

        private void UpdateEquipButtonHighlight()
        {
            // No selected card means the button cannot be highlighted.
            if (_screen.CharactersDashboard.SelectedCharacterId == null)
            {
                _screen.SetEquipButtonHighlight(false);
                return;
            }

            // True only when the selected card resolves to a character and the equip highlight
            // target is that character's description id.
            var hasHighlight = _playerManager.PlayerState.Characters
                                               .FindCharacter(_screen.CharactersDashboard.SelectedCharacterId)
                                               .TryGet(out Character character) &&
                               _contentHighlight.EquipButtonFor.Value.Is(character.Description.Id.Value);

            _screen.SetEquipButtonHighlight(hasHighlight);
        }

        private void UpdateUpgradeButtonHighlight()
        {
            if (_screen.CharactersDashboard.SelectedCharacterId == null)
            {
                _screen.SetUpgradeButtonHighlight(false);
                return;
            }

            // Same rule as the equip highlight, using the upgrade highlight target.
            var hasHighlight = _playerManager.PlayerState.Characters
                                             .FindCharacter(_screen.CharactersDashboard.SelectedCharacterId)
                                             .TryGet(out Character character) &&
                               _contentHighlight.UpgradeButtonForItem.Value.Is(character.Description.Id.Value);

            _screen.SetUpgradeButtonHighlight(hasHighlight);
        }
    }
}
