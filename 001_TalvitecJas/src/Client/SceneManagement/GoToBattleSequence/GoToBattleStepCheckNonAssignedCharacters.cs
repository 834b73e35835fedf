/*
 * Go-to-battle step that holds the player back when the current faction's drop team has a
 * character slot left empty. The sequence polls Execute: it returns Wait while the warning dialog
 * is open, and Continue once no empty slot is found or the player chooses to fight anyway. The
 * dialog's buttons are hooked up through the injected SubscribeAggregator. The battle button sets
 * a flag that makes later calls continue, and the slots button sends the lobby FSM to the hangar,
 * opened on the drop-team overview. Initialize clears that flag before a new pass through the
 * sequence.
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
    public sealed class GoToBattleStepCheckNonAssignedCharacters
        : IGoToBattleStep, IDisposable
    {
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly FactionViewService _factionService;
        private readonly IGuiManager _guiManager;
        private readonly SubscribeAggregator _subscribeAggregator;
        private readonly HangarModel _hangarModel;
        private readonly LobbyFsm _fsm;

        /// <summary>
        /// Set only by the battle button and cleared only by Initialize; while it is true, the slot
        /// check is skipped entirely.
        /// </summary>
        private bool _isGoToBattleRequested;
        /// <summary>
        /// Non-null exactly while the warning dialog is shown, which is what keeps Execute
        /// returning Wait.
        /// </summary>
        private GuiControllerNonAllSlotsAssignedDialog _nonAllSlotsAssignedDialog;

        public GoToBattleStepCheckNonAssignedCharacters(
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

            Faction faction = _factionService.CurrentFaction.Value;
            // On a hit, the dialog is built for the reported slot and the step waits. Every later
            // Execute then takes the Wait branch above until a button closes the dialog.
            if (NonAssignedSlotUtils.TryGetNonAssignedDropTeamSlot(_playerManager, faction, out var emptyCharacterSlot))
            {
                CreateNotAllSlotsAssignedDialog(emptyCharacterSlot);
                return GoToBattleStepResult.Wait;
            }

            return GoToBattleStepResult.Continue;
        }

        private void CreateNotAllSlotsAssignedDialog(SlotNumber emptyCharacterSlot)
        {
            // Prevents opening a second dialog, and subscribing its buttons twice, if this is
            // called while one is already shown.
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

            _nonAllSlotsAssignedDialog.SetupEmptyCharacterSlot(emptyCharacterSlot);
        }

        private void HandleGoToBattleRequest(object sender, GameEventArgs args)
        {
            _isGoToBattleRequested = true;
            
            CloseNotAllSlotsAssignedDialog();
        }

        private void HandleClickGoToNonAssignedSlot(object sender, GameEventArgs args)
        {
            // The hangar's initial state is set before the FSM switches to HangarState, so the
            // hangar opens on the drop-team overview.
            _hangarModel.SetupInitialState<HangarDropTeamOverviewState>();
            
            CloseNotAllSlotsAssignedDialog();
            _fsm.ToState<HangarState>();
        }

        private void CloseNotAllSlotsAssignedDialog()
        {
            _nonAllSlotsAssignedDialog?.Close();
            _nonAllSlotsAssignedDialog = null;
            // Unsubscribe on the shared aggregator runs even when no dialog was open, so this
            // method can be called in any state, including from Dispose.
            _subscribeAggregator.Unsubscribe();
        }

        public void Dispose()
        {
            CloseNotAllSlotsAssignedDialog();
        }
    }
}
