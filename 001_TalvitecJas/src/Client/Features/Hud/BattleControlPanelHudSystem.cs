/*
 * Manages the battle control panel screen and the leave-battle confirmation dialog for one player
 * actor. Initialize creates the screen and listens to its leave button. While the game is
 * unfinished, Execute opens the normal leave dialog after a countdown once the player has no
 * spawned character and no free drop team slot. It also forces an exit if a leave request was sent
 * but the game has not finished after a fixed wait. Confirming the dialog flags a replicated leave
 * request and tracks it in analytics. The player exits at once unless they are the only real
 * player and have nothing left to spawn; in that case the server is left to finish the game.
 * Finishing, MatchComplete and TearDown all close the screen and dialog.
 */
using System.Linq;
using Entitas;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Client.UI.UnlockSlotDialog;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class BattleControlPanelHudSystem : IExecuteSystem, IInitializeSystem, ITearDownSystem, IMatchCompleteSystem
    {
        /// <summary>
        /// Seconds to wait after a leave request before forcing an exit.
        /// </summary>
        private const float WaitGameFinishAfterLeaveSeconds = 10;
        
        private readonly Contexts _contexts;
        private readonly CcgActorId _playerActorId;
        private readonly IGuiManager _guiManager;
        private readonly IFinishGameService _finishGameService;
        private readonly ITimeService _timeService;
        /// <summary>
        /// Countdown in seconds before the leave dialog opens by itself; it is decremented by frame
        /// time and never reset.
        /// </summary>
        private float _leaveAutoShowDelay = 3;
        /// <summary>
        /// Kept apart from the screen's aggregator so that closing the dialog drops only the
        /// dialog's handlers and the leave button stays live.
        /// </summary>
        private readonly SubscribeAggregator _actionDialogSubscriber = new SubscribeAggregator();
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        private static readonly ILog Log = LogManager.CreateLog<BattleControlPanelHudSystem>();
        
        private GuiControllerCommonDoubleButtonDialog _actionDialog;
        private GuiControllerBattleCommonControlScreen _screen;
        /// <summary>
        /// Accumulates frame time only while the leave request flag is set.
        /// </summary>
        private float _waitGameFinishAfterLeaveSeconds;
        /// <summary>
        /// Set when the player dismisses a dialog; after that the automatic dialog never reopens,
        /// though the leave button still opens one.
        /// </summary>
        private bool _dialogWasClosed;

        public BattleControlPanelHudSystem(
            Contexts contexts, 
            CcgActorId playerActorId,
            IGuiManager guiManager,
            IFinishGameService finishGameService,
            ITimeService timeService)
        {
            _contexts = contexts;
            _guiManager = guiManager;
            _finishGameService = finishGameService;
            _timeService = timeService;
            _playerActorId = playerActorId;
        }
        
        public void Execute()
        {
            // After the first pass both fields are null, so later frames only unsubscribe again.
            if (_finishGameService.Finished) {
                CloseScreen();
                CloseActionDialog();
                return;
            }

            TryShowLeaveDialogIfPlayerHaveNoCharacters();
            FallbackExitFromGameIfLeaveRequestWasSentButGameNotFinished();
        }

        private void TryShowLeaveDialogIfPlayerHaveNoCharacters()
        {
            // Skips when the player still has something to spawn, a dialog is already open, or an
            // earlier one was dismissed.
            if (!IsPlayerHaveNotCharactersForSpawn() || _actionDialog != null || _dialogWasClosed) {
                return;
            }

            // The check comes before the decrement: with a 3-second delay and 1-second frames, the
            // delay goes 3, 2, 1, 0, and the fourth call opens the dialog.
            if (_leaveAutoShowDelay <= 0) {
                CreateNormalLeaveDialog();
                return;
            }
            
            float timeSinceLastFrameSeconds = _timeService.TimeSinceLastFrameSeconds;
            _leaveAutoShowDelay -= timeSinceLastFrameSeconds;
        }
        
        public void Initialize()
        {
            CreateScreen();
        }

        public void MatchComplete(EndGameResult result)
        {
            CloseScreen();
            CloseActionDialog();
        }

        public void TearDown()
        {
            CloseScreen();
            CloseActionDialog();
        }

        private bool IsLeaveGameRequestWasSend()
        {
            ClientEntity actorClientEntity = _contexts.client.GetEntityWithActor(_playerActorId);
            return actorClientEntity != null && actorClientEntity.isLeaveGameRequest;
        }

        private bool IsPlayerHaveNotCharactersForSpawn()
        {
            // A missing server actor counts as still having characters, so no dialog is opened
            // automatically and the leave button picks the warning dialog.
            ServerEntity serverActorEntity = _contexts.server.GetEntityWithActor(_playerActorId);
            if (serverActorEntity == null) {
                return false;
            }
            
            if (serverActorEntity.hasSpawnedCharacter) {
                return false;
            }

            // True only when every DropTeamSlot entity is blocked; an empty group also gives true.
            return !_contexts.server.GetGroup(ServerMatcher.DropTeamSlot)
                .AsEnumerable().Any(a => !a.isDropTeamSlotBlocked);
        }

        private void CreateScreen()
        {
            _screen = _guiManager
                .CreateDialog<GuiControllerBattleCommonControlScreen, GuiComponentedView, ModelsComponentContainer>
                (GuiMap.BattleCommonControlPanelScreen, ShowDialogOptions.DefaultScreenOption, 
                    "commonUiResourceContext");
            
            _subscribeAggregator.ListenEvent(
                _screen.OnClickLeave, HandleClickLeave);
        }

        private void HandleClickLeave(object sender, GameEventArgs args)
        {
            // Normal dialog when nothing is left to spawn; otherwise the warning dialog.
            if (IsPlayerHaveNotCharactersForSpawn()) {
                CreateNormalLeaveDialog();
            } else {
                CreateWarningLeaveDialog();
            }
        }
        
        private void FallbackExitFromGameIfLeaveRequestWasSentButGameNotFinished()
        {
            if (!IsLeaveGameRequestWasSend()) {
                return;
            }
            
            _waitGameFinishAfterLeaveSeconds += _timeService.TimeSinceLastFrameSeconds;
            
            // For example, with 60 frames of 0.2 s each after the request, the total reaches 12 s,
            // passing the 10 s limit.
            if (_waitGameFinishAfterLeaveSeconds < WaitGameFinishAfterLeaveSeconds) {
                return;
            }
            
            Log.Warn("Force exit from game. Game result not found.");
            
            CloseActionDialog();
            _finishGameService.Exit();
        }

        private void CreateNormalLeaveDialog(){
            CreateActionDialog(GuiMap.LeaveBattleNormalDialog);
        }

        private void CreateWarningLeaveDialog()
        {
            CreateActionDialog(GuiMap.LeaveBattleWarningDialog);
        }

        private void CreateActionDialog(ViewDescription viewDescription)
        {
            _actionDialog = _guiManager
                .CreateDialog<GuiControllerCommonDoubleButtonDialog, GuiComponentedView, ModelsComponentContainer>
                (viewDescription, ShowDialogOptions.DefaultDialogOption, 
                    "commonUiResourceContext");
            
            // Button 1 confirms leaving; button 2 and cancel both only dismiss.
            _actionDialogSubscriber.ListenEvent(
                _actionDialog.OnClickButton1, LeaveBattle);
            
            _actionDialogSubscriber.ListenEvent(
                _actionDialog.OnClickButton2, CancelAction);
            
            _actionDialogSubscriber.ListenEvent(
                _actionDialog.OnClickCancel, CancelAction);
        }

        private void LeaveBattle(object sender, GameEventArgs args)
        {
            // An escape means the player still has a spawned character or an unblocked slot.
            bool isEscape = !IsPlayerHaveNotCharactersForSpawn();

            // The count includes the local player, so more than one means another real player
            // remains; the non-short-circuit | evaluates both sides.
            if (GetRealPlayersInGameCount() > 1 | isEscape) {
                TrackLeave(isEscape);
                CreateLeaveRequest();
                CloseActionDialog();
                _finishGameService.Exit();
            } else {
                // The dialog stays open here; if the server never finishes the game, the fallback
                // in Execute exits after the wait.
                Log.Debug("Send leave request to server to wait silent game completion.");
                TrackLeave(false);
                CreateLeaveRequest();
            }
        }

        private void CreateLeaveRequest()
        {
            // Uses the local player's id from the client context, not _playerActorId.
            CcgActorId actorId = _contexts.client.localPlayer.Id;
            ClientEntity actorClientEntity = _contexts.client.GetEntityWithActor(actorId);
            actorClientEntity.isLeaveGameRequest = true;
            // Besides setting the flag, the leave request component is registered for public
            // replication.
            actorClientEntity.AddReplication<LeaveGameRequestComponent>(ReplicationKind.Public);
        }
        
        private void TrackLeave(bool isEscape)
        {
            _contexts.client.analyticsClient.analyticsClient
                .CreateEvent("player_leave_battle")
                .AddCommonGameInfo(_contexts)
                .AddPlayerStatistics(_contexts)
                .Set("escape", isEscape)
                .Complete();
        }
        
        private int GetRealPlayersInGameCount()
        {
            var playersInGameCount = 0;

            // Counts actors that are neither bots nor the System actor.
            foreach (ServerEntity actorEntity in _contexts.server.GetGroup(ServerMatcher.Actor)) {
                if (actorEntity.hasBot)
                    continue;
                if (actorEntity.actor.ActorId == CcgActorId.System)
                    continue;
                playersInGameCount++;
            }
            
            return playersInGameCount;
        }

        private void CancelAction(object sender, GameEventArgs args)
        {
            CloseActionDialog();
            // Stops the automatic dialog from reopening.
            _dialogWasClosed = true;
        }

        private void CloseActionDialog()
        {
            // Handlers are unsubscribed before the dialog is closed.
            _actionDialogSubscriber.Unsubscribe();
            
            _actionDialog?.Close();
            _actionDialog = null;
        }

        private void CloseScreen()
        {
            _subscribeAggregator.Unsubscribe();
            _screen?.Close();
            _screen = null;
        }
    }
}
