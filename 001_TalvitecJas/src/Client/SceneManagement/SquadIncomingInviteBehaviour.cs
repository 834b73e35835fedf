/*
 * Shows incoming squad invites one at a time through a two-state machine built in Initialize. The
 * waiting state checks the squad manager's invite list on entry and otherwise listens for a new
 * invite. The handling state takes the first pending invite, opens the invite dialog and waits for
 * accept, decline or expiry, then returns to waiting, which checks the list again so the next
 * queued invite is shown. Both states use the outer behaviour's squad manager, its shared invite
 * list and its single dialog controller, which CloseWidget releases on exit and on Dispose.
 */
using System.Collections.Generic;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Squads;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class SquadIncomingInviteBehaviour : IInitializable, System.IDisposable
    {
        /// <summary>
        /// Idle state: it holds no dialog and its only job is to move to the handling state.
        /// </summary>
        private class SquadIncomingInviteBehaviourWaitingInviteState : BaseStateWithAnalytics
        {
            private readonly SquadIncomingInviteBehaviour _behaviour;

            public SquadIncomingInviteBehaviourWaitingInviteState( SquadIncomingInviteBehaviour behaviour, IAnalyticsClient analyticsClient) : base(analyticsClient)
            {
                _behaviour = behaviour;
            }
            
            protected override void CustomEnter()
            {
                base.CustomEnter();
                // Checking the list on entry means invites that were already pending are handled
                // without waiting for another receive event.
                if (_behaviour.HasIncomeInviteReadyToHandle())
                {
                    ChangeState<SquadIncomingInviteBehaviourHandleInviteIncomeState>();
                    return;
                }
                // The handler is subscribed only when nothing is pending, and CustomExit removes
                // it, so it cannot fire after this state has been left.
                _behaviour._squadManager.OnIncomeInviteReceived += HandleInviteReceive;
            }
            
            protected override void CustomExit()
            {
                base.CustomExit();
                _behaviour._squadManager.OnIncomeInviteReceived -= HandleInviteReceive;
            }

            /// <summary>
            /// The event argument is ignored, because the handling state reads the list again and
            /// takes its first entry.
            /// </summary>
            private void HandleInviteReceive(SquadInviteIncome squadInvite)
            {
                ChangeState<SquadIncomingInviteBehaviourHandleInviteIncomeState>();
            }
        }

        /// <summary>
        /// Active state: it owns one dialog and its click subscriptions for the lifetime of a
        /// single invite.
        /// </summary>
        private class SquadIncomingInviteBehaviourHandleInviteIncomeState : BaseStateWithAnalytics
        {
            /// <summary>
            /// These fields are filled by _container.Inject in CreateFsm, so they are still null
            /// inside the constructor.
            /// </summary>
            [Inject] private readonly IProcessAggregator _processAggregator;
            [Inject] private readonly IViewClientSquadService _clientSquadService;
            [Inject] private readonly ILockedContentManager _lockedContent;
            [Inject] private readonly ISoundService _soundService;

            private readonly SquadIncomingInviteBehaviour _behaviour;
            private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

            /// <summary>
            /// Blocks a second click while a decline or an accept is already running, and is reset
            /// on every entry.
            /// </summary>
            private bool _inputBlock;
            private SquadInviteIncome _squadInviteIncome;

            public SquadIncomingInviteBehaviourHandleInviteIncomeState( SquadIncomingInviteBehaviour behaviour, IAnalyticsClient analyticsClient) : base(analyticsClient)
            {
                _behaviour = behaviour;
            }

            protected override void CustomEnter()
            {
                base.CustomEnter();
                _inputBlock = false;
                // The invite may be gone by the time this state is entered; going back to waiting
                // then subscribes to new invites again.
                if (!_behaviour.HasIncomeInviteReadyToHandle())
                {
                    ChangeState<SquadIncomingInviteBehaviourWaitingInviteState>();
                    return;
                }

                // Taking index 0 is fine here because the check above has just refilled the list
                // and found it non-empty.
                _squadInviteIncome = GetCurrentSquadInvite();
                
                // With squads locked, the invite is declined at once, with no sound and no dialog;
                // _controller stays null, so CloseWidget on exit does nothing.
                if (LockedContentManagerCompanion.IsLocked(_lockedContent, LockableContent.Squads))
                {
                    HandleClickDecline(this, null);
                    return;
                }
                
                _soundService.SendUISoundEvent(UISoundEventTypes.SquadInviteNotification);

                GuiControllerSquadInviteDialog widget = _behaviour.CreateInviteWidget(_squadInviteIncome);
                
                // The clicks are subscribed through the aggregator so that CustomExit can drop
                // both with one Unsubscribe call.
                _subscribeAggregator.ListenEvent(widget.OnAcceptClick, HandleClickAccept);
                _subscribeAggregator.ListenEvent(widget.OnDeclinedClick, HandleClickDecline);
                
                // Receive events are not listened to in this state; the waiting state reads the
                // list again on entry instead.
                _behaviour._squadManager.OnIncomeInviteExpired += HandleInviteExpired;
            }

            /// <summary>
            /// Runs on every way out of this state (decline, accept finished, matching expiry) and
            /// closes the dialog before dropping the handlers.
            /// </summary>
            protected override void CustomExit()
            {
                base.CustomExit();
                _behaviour.CloseWidget();
                _behaviour._squadManager.OnIncomeInviteExpired -= HandleInviteExpired;
                _subscribeAggregator.Unsubscribe();
                _processAggregator.UnInit();
            }

            private void HandleInviteExpired(SquadInviteIncome squadExpired)
            {
                // Expiry events for other squads are ignored, so only the invite on screen leaves
                // this state.
                if (_squadInviteIncome.SquadId == squadExpired.SquadId)
                {
                    _subscribeAggregator.Unsubscribe();
                    ChangeState<SquadIncomingInviteBehaviourWaitingInviteState>();
                }
            }

            /// <summary>
            /// Also called directly with null args for the automatic decline when squads are
            /// locked.
            /// </summary>
            private void HandleClickDecline(object sender, GameEventArgs args)
            {
                if (_inputBlock)
                {
                    return;
                }

                _inputBlock = true;
                
                // Rejects the invite through the squad manager, then returns to waiting, which
                // picks up the next pending invite if there is one.
                _behaviour._squadManager.RejectIncomeInvite(_squadInviteIncome);
                ChangeState<SquadIncomingInviteBehaviourWaitingInviteState>();
            }

            private void HandleClickAccept(object sender, GameEventArgs args)
            {
                if (_inputBlock)
                {
                    return;
                }

                _inputBlock = true;
                // Accepting runs as a registered coroutine because the squad manager returns a
                // task that has to finish before the state changes.
                _processAggregator.RegisterIEnumerateProcessor(AcceptSquadInvite(_squadInviteIncome));
            }

            private System.Collections.IEnumerator AcceptSquadInvite(SquadInviteIncome squadInviteIncome)
            {
                var task = _behaviour._squadManager.AcceptInvite(squadInviteIncome);
                yield return task.WaitWithCoroutine();

                // The block is cleared only after the task has finished, and the squad widgets are
                // refreshed before the state change closes the dialog.
                _inputBlock = false;
                
                _clientSquadService.UpdateWidgets();
                ChangeState<SquadIncomingInviteBehaviourWaitingInviteState>();
            }
            
            private SquadInviteIncome GetCurrentSquadInvite()
            {
                // Refills the shared list and returns its first entry; the caller must already
                // have checked that the list is non-empty.
                return _behaviour.UpdateIncomeInvites()[0];
            }
        }

        [Inject] private readonly IAnalyticsClient _analyticsClient;
        [Inject] private readonly DiContainer _container;
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly ISquadManager _squadManager;

        /// <summary>
        /// A reused buffer that GetIncomeInvitesTo refills by reference each time the invites are
        /// read.
        /// </summary>
        private List<SquadInviteIncome> _incomeInvites = new List<SquadInviteIncome>();
        /// <summary>
        /// The one open invite dialog, or null when none is shown.
        /// </summary>
        private GuiControllerSquadInviteDialog _controller;
        private Fsm _fsm;

        public void Dispose()
        {
            CloseWidget();

            // Requires Initialize to have run, since _fsm is only created there.
            _fsm.Stop();
            _fsm = null;
        }

        public void Initialize()
        {
            CreateFsm();
        }
        
        private void CreateFsm()
        {
            _fsm = new Fsm();
            
            var waitingState = new SquadIncomingInviteBehaviourWaitingInviteState(this, _analyticsClient);
            var handleIncomeState = new SquadIncomingInviteBehaviourHandleInviteIncomeState(this, _analyticsClient);
            // The states are built with new, so their [Inject] fields are filled here, before the
            // machine can enter them.
            _container.Inject(waitingState);
            _container.Inject(handleIncomeState);
            
            _fsm.RegistryState(waitingState);
            _fsm.RegistryState(handleIncomeState);

            // Starting in waiting shows at once any invite that is already pending.
            _fsm.Start<SquadIncomingInviteBehaviourWaitingInviteState>();
        }

        private List<SquadInviteIncome> UpdateIncomeInvites()
        {
            _squadManager.GetIncomeInvitesTo(ref _incomeInvites);
            return _incomeInvites;
        }

        private GuiControllerSquadInviteDialog CreateInviteWidget(SquadInviteIncome squadInvite)
        {
            var options = new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Squad);
            _controller =
                _guiManager.CreateDialog<GuiControllerSquadInviteDialog, GuiComponentedView, ModelsComponentContainer>(
                    GuiMap.SquadInviteDialog, options);
            
            _controller.InitMessage(squadInvite.InvitingPlayerName);
            // The dialog gets the whole invite for its countdown, while the state reacts to expiry
            // through the squad manager's event.
            _controller.StartCountdown(squadInvite);
            
            return _controller;
        }

        private bool HasIncomeInviteReadyToHandle()
        {
            return UpdateIncomeInvites().Count > 0;
        }
        
        /// <summary>
        /// Does nothing when no dialog is open, so CustomExit and Dispose may both call it.
        /// </summary>
        private void CloseWidget()
        {
            if (_controller == null)
            {
                return;
            }
            
            _controller.Close();
            _controller = null;
        }
    }
}
