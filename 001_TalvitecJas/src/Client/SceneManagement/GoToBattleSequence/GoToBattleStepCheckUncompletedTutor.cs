/*
 * Go-to-battle step that warns the player when the meta tutorial is unfinished and its current
 * step is not done. It reuses the not-all-slots dialog controller, but with the tutorial dialog
 * layout and its own title and description keys. The battle button lets the sequence continue. The
 * other button sets a flag that makes Execute answer Abort, keeping the player in the tutorial.
 * Once the tutorial as a whole is completed, the step always continues, whatever flags are set.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.NonAllSlotsAssigned;

namespace Talvitec.Jas.Client.SceneManagement.GoToBattleSequence
{
    public sealed class GoToBattleStepCheckUncompletedTutor
        : IGoToBattleStep, IDisposable
    {
        private readonly IMetaTutorialController _metaTutorialController;
        private readonly IGuiManager _guiManager;
        private readonly SubscribeAggregator _subscribeAggregator;

        private bool _isGoToBattleRequested;
        /// <summary>
        /// Set by the dialog's slots button, which here means going back to the tutorial. It is
        /// checked before _isGoToBattleRequested, so it wins if both flags are set.
        /// </summary>
        private bool _isContinueTutorRequested;
        private GuiControllerNonAllSlotsAssignedDialog _nonCompletedStepDialog;

        public GoToBattleStepCheckUncompletedTutor(
            IMetaTutorialController metaTutorialController,
            IGuiManager guiManager,
            SubscribeAggregator subscribeAggregator)
        {
            _metaTutorialController = metaTutorialController;
            _guiManager = guiManager;
            _subscribeAggregator = subscribeAggregator;
        }
        public void Initialize()
        {
            _isGoToBattleRequested = false;
            _isContinueTutorRequested = false;
        }

        public GoToBattleStepResult Execute()
        {
            // A finished tutorial overrides both flags, so a leftover Abort request never blocks
            // the battle after completion.
            if (_metaTutorialController.IsCompleted)
            {
                return GoToBattleStepResult.Continue;
            }

            if (_isContinueTutorRequested)
            {
                // Abort only follows the player's choice in the dialog; no other path in Execute
                // returns it.
                return GoToBattleStepResult.Abort;
            }

            if (_isGoToBattleRequested)
            {
                return GoToBattleStepResult.Continue;
            }

            if (_nonCompletedStepDialog != null)
            {
                return GoToBattleStepResult.Wait;
            }

            // An unfinished tutorial whose current step is already completed is let through
            // without a warning.
            if (!_metaTutorialController.IsCurrentStepCompleted)
            {
                CreateWarnDialog();
                
                return GoToBattleStepResult.Wait;
            }

            return GoToBattleStepResult.Continue;
        }

        private void CreateWarnDialog()
        {
            if (_nonCompletedStepDialog != null)
            {
                return;
            }

            _nonCompletedStepDialog =
                _guiManager.CreateDialog<GuiControllerNonAllSlotsAssignedDialog, GuiComponentedView,
                    ModelsComponentContainer>(
                    GuiMap.TutorialIsNotFinishedDialog, ShowDialogOptions.DefaultDialogOption,
                    "lobbyResourcesContext");

            _subscribeAggregator.ListenEvent<GameEventArgs>(_nonCompletedStepDialog.OnClickToBattle,
                HandleGoToBattleRequest);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_nonCompletedStepDialog.OnClickToSlots,
                HandleClickGoToNonAssignedSlot);

            _nonCompletedStepDialog.SetDescriptionKey("lobby_tutor_doesnt_finished_dialog_description");
            _nonCompletedStepDialog.SetTitleKey("lobby_tutor_doesnt_finished_dialog_title");
        }

        private void HandleGoToBattleRequest(object sender, GameEventArgs args)
        {
            _isGoToBattleRequested = true;
            
            CloseNotAllSlotsAssignedDialog();
        }

        /// <summary>
        /// Despite its name, this handler stops the battle sequence through the flag instead of
        /// opening the hangar.
        /// </summary>
        private void HandleClickGoToNonAssignedSlot(object sender, GameEventArgs args)
        {
            _isContinueTutorRequested = true;
            CloseNotAllSlotsAssignedDialog();
        }
        
        private void CloseNotAllSlotsAssignedDialog()
        {
            _nonCompletedStepDialog?.Close();
            _nonCompletedStepDialog = null;
            // Runs even when no dialog is open, so Dispose works in any state.
            _subscribeAggregator.Unsubscribe();
        }

        public void Dispose()
        {
            CloseNotAllSlotsAssignedDialog();
        }
    }
}
