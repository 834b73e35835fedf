/*
 * Go-to-battle step that pauses the sequence when a character in the current faction's drop team
 * has an empty weapon slot. It follows the same polled pattern as the character check. Execute
 * answers Wait while its dialog is open, and Continue when nothing is missing or the player has
 * confirmed going to battle, a flag that only Initialize resets. The shared dialog receives both
 * the character slot and the empty weapon slot, plus a weapon-specific description. Choosing to go
 * to the slots opens the hangar with that character selected, found by looking up who sits in the
 * reported drop-team slot.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.NonAllSlotsAssigned;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.SceneManagement.GoToBattleSequence
{
    public sealed class GoToBattleStepCheckNonAssignedWeapons
        : IGoToBattleStep, IDisposable
    {
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly FactionViewService _factionService;
        private readonly IGuiManager _guiManager;
        private readonly SubscribeAggregator _subscribeAggregator;
        private readonly HangarModel _hangarModel;
        private readonly LobbyFsm _fsm;

        /// <summary>
        /// Set by the battle button and cleared by Initialize before each run; otherwise an earlier
        /// confirmation would keep skipping the weapon check.
        /// </summary>
        private bool _isGoToBattleRequested;
        /// <summary>
        /// Non-null only while the warning is shown; the slots handler also reads the character
        /// slot from it.
        /// </summary>
        private GuiControllerNonAllSlotsAssignedDialog _nonAllSlotsAssignedDialog;


        public GoToBattleStepCheckNonAssignedWeapons(
            IPlayerManagerHighLevel playerManager,
            FactionViewService factionService,
            IGuiManager guiManager,
            SubscribeAggregator subscribeAggregator,
            HangarModel hangarModel,
            LobbyFsm fsm)
        {
            _playerManager = playerManager;
            _factionService = factionService;
            _guiManager = guiManager;
            _subscribeAggregator = subscribeAggregator;
            _hangarModel = hangarModel;
            _fsm = fsm;
        }

        public void Initialize()
        {
            _isGoToBattleRequested = false;
        }

        public GoToBattleStepResult Execute()
        {
            if (_isGoToBattleRequested)
            {
                return GoToBattleStepResult.Continue;
            }

            if (_nonAllSlotsAssignedDialog != null)
            {
                return GoToBattleStepResult.Wait;
            }

            var playerState = _playerManager.PlayerState;
            Faction faction = _factionService.CurrentFaction.Value;
            // Both out values come from one lookup in the player state: the first is the
            // character's drop-team slot, and the second is the empty weapon slot on that
            // character.
            if (NonAssignedSlotUtils.TryGetNonAssignedWeaponCharacterSlot(playerState, faction, out SlotNumber emptyCharacterSlot, out SlotNumber emptyWeaponSlot))
            {
                CreateNotAllSlotsAssignedDialog(emptyCharacterSlot, emptyWeaponSlot);
                return GoToBattleStepResult.Wait;
            }

            return GoToBattleStepResult.Continue;
        }

        private void CreateNotAllSlotsAssignedDialog(SlotNumber emptyCharacterSlot, SlotNumber emptyWeaponSlot)
        {
            if (_nonAllSlotsAssignedDialog != null)
            {
                return;
            }

            _nonAllSlotsAssignedDialog =
                _guiManager.CreateDialog<GuiControllerNonAllSlotsAssignedDialog, GuiComponentedView,
                    ModelsComponentContainer>(
                    GuiMap.NotAllSlotAssignedDialog, ShowDialogOptions.DefaultDialogOption,
                    "lobbyResourcesContext");

            _subscribeAggregator.ListenEvent<GameEventArgs>(_nonAllSlotsAssignedDialog.OnClickToBattle,
                HandleGoToBattleRequest);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_nonAllSlotsAssignedDialog.OnClickToSlots,
                HandleClickGoToNonAssignedSlot);

            _nonAllSlotsAssignedDialog.SetupEmptyWeaponSlotOnCharacter(emptyCharacterSlot, emptyWeaponSlot);
            // The same dialog type serves the empty-character check; here the description key is
            // replaced with the weapon-specific text.
            _nonAllSlotsAssignedDialog.SetDescriptionKey("lobby_not_all_weapon_slots_assigned_dialog_description");
        }

        private void HandleGoToBattleRequest(object sender, GameEventArgs args)
        {
            _isGoToBattleRequested = true;
            CloseNotAllSlotsAssignedDialog();
        }

        private void HandleClickGoToNonAssignedSlot(object sender, GameEventArgs args)
        {
            _hangarModel.SetupInitialState<HangarOverviewSelectedCharacterState>();

            // This lookup must run before CloseNotAllSlotsAssignedDialog, which sets the dialog
            // field to null. The character id is found by the slot's index in the current
            // faction's drop team.
            _playerManager
                .PlayerState
                .DropTeams
                .GetSlot(_factionService.CurrentFaction.Value, _nonAllSlotsAssignedDialog.CharacterSlot.Index)
                .TryGetEquipment(out var characterId);
            // The selected-character state and the chosen character are both set on the hangar
            // model before the FSM moves to HangarState.
            _hangarModel.ChangeSelectedCharacter(_nonAllSlotsAssignedDialog.CharacterSlot, characterId);
            
            CloseNotAllSlotsAssignedDialog();
            _fsm.ToState<HangarState>();
        }

        private void CloseNotAllSlotsAssignedDialog()
        {
            _nonAllSlotsAssignedDialog?.Close();
            _nonAllSlotsAssignedDialog = null;
            // Unsubscribe runs even when no dialog is open, so Dispose works in any state.
            _subscribeAggregator.Unsubscribe();
        }

        public void Dispose()
        {
            CloseNotAllSlotsAssignedDialog();
        }
    }
}
