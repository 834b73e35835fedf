/*
 * Squad view service that, once initialized, creates three squad behaviours through the DI
 * container, initializes them, and disposes them together with its own squad manager
 * subscriptions. The widget calls are forwarded to the widget behaviour, which exists only after
 * Initialize. It also shows a popup when the local player leaves a squad or becomes its owner;
 * events about other players are ignored.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;
using JetBrains.Annotations;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.SceneManagement
{
    [UsedImplicitly]
    public sealed class ViewClientSquadService : IViewClientSquadService
    {
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly ILocalizationManager _localization;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly ISquadManager _squadManager;
        [Inject] private DiContainer _container;

        /// <summary>
        /// Holds each behaviour started by Registry, in start order, so that Dispose can release
        /// them all.
        /// </summary>
        private readonly List<IDisposable> _disposableBehaviours = new List<IDisposable>();
        /// <summary>
        /// Kept in its own field because the widget methods forward to it; it is null until
        /// Initialize runs.
        /// </summary>
        private SquadGuiWidgetsBehaviour _squadGuiWidgetsBehaviour;

        public void Initialize()
        {
            Subscribe();

            _disposableBehaviours.Clear();
            // Instantiate builds each behaviour with its [Inject] fields filled, so Registry can
            // initialize it straight away.
            _squadGuiWidgetsBehaviour = _container.Instantiate<SquadGuiWidgetsBehaviour>();
            Registry(_squadGuiWidgetsBehaviour);
            Registry(_container.Instantiate<SquadIncomingInviteBehaviour>());
            Registry(_container.Instantiate<SquadStartMatchMakingBehaviour>());
        }

        public void ConstructSquadGuiWidgets(IProcessAggregator processAggregator,
            SubscribeAggregator subscribeAggregator,
            GuiControllerMainScreen mainScreen)
        {
            // Must be called after Initialize, because until then _squadGuiWidgetsBehaviour is
            // null.
            _squadGuiWidgetsBehaviour.Construct(processAggregator, subscribeAggregator, mainScreen);
        }

        public void SquadGuiWidgets()
        {
            _squadGuiWidgetsBehaviour.InitSquadWidget();
        }

        public void UpdateWidgets()
        {
            // Called by the incoming-invite state after an accepted invite.
            _squadGuiWidgetsBehaviour.UpdateSquadWidget(false);
        }

        public void Dispose()
        {
            Unsubscribe();

            foreach (var behaviour in _disposableBehaviours)
            {
                behaviour.Dispose();
            }

            _disposableBehaviours.Clear();
        }

        private void Subscribe()
        {
            _squadManager.OnMemberLeavedSquad += HandleKickFromSquad;
            _squadManager.OnSquadOwnerChanged += HandlePlayerBecameLeader;
        }

        private void Unsubscribe()
        {
            _squadManager.OnMemberLeavedSquad -= HandleKickFromSquad;
            _squadManager.OnSquadOwnerChanged -= HandlePlayerBecameLeader;
        }

        /// <summary>
        /// Initializes the behaviour before tracking it, so a behaviour whose Initialize throws is
        /// never added to the list or disposed.
        /// </summary>
        private void Registry<T>(T behaviour) where T : IInitializable, IDisposable
        {
            behaviour.Initialize();
            _disposableBehaviours.Add(behaviour);
        }

        private void HandleKickFromSquad(PlayerId playerId, Squad squad)
        {
            // Events about other members are dropped; only the local player's id leads to the
            // popup.
            if (playerId != _playerManager.PlayerState.Id)
            {
                return;
            }

            GuiControllerPopUpDialog controller =
                _guiManager.CreateDialog<GuiControllerPopUpDialog, GuiComponentedView, ModelsComponentContainer>(
                    GuiMap.PopUpDialog, ShowDialogOptions.DefaultDialogOption);
            controller.SetInfo(
                _localization.GetTranslate("player_kicked_from_squad_popup_title"),
                _localization.GetTranslate("player_kicked_from_squad_popup_message"),
                _localization.GetTranslate("player_kicked_from_squad_popup_button"));
        }

        private void HandlePlayerBecameLeader(PlayerId playerId, Squad squad)
        {
            // The same local-player filter as for leaving, applied here to an ownership change.
            if (playerId != _playerManager.PlayerState.Id)
            {
                return;
            }
            GuiControllerPopUpDialog controller =
                _guiManager.CreateDialog<GuiControllerPopUpDialog, GuiComponentedView, ModelsComponentContainer>(
                    GuiMap.PopUpDialog, ShowDialogOptions.DefaultDialogOption);
            controller.SetInfo(
                _localization.GetTranslate("new_squad_lead_popup_title"),
                _localization.GetTranslate("new_squad_lead_popup_message"),
                _localization.GetTranslate("new_squad_lead_popup_button"));
        }
    }
}
