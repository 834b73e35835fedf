/*
 * Creates and tears down the lobby player panel dialog and keeps its player info in sync. Show
 * creates the dialog once and wires its events: info clicks go to OnPlayerInfoClick, name changes
 * trigger UpdatePlayerInfo, and feedback clicks go to the feedback handler. Hide and Dispose both
 * call Close, which reverses each step and can be called repeatedly.
 */
using System;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Shared.Extensions.ReadOnly;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public class LobbyPlayerPanelService : ILobbyPlayerPanel, IDisposable
    {
        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager;

        [Inject]
        private readonly IManagerPlayerSettings _managerPlayerSettings;

        private readonly SendFeedbackHandler _feedbackHandler = new SendFeedbackHandler();
        /// <summary>
        /// Tracks whether the feedback handler was initialized, so Close uninitializes it only
        /// once.
        /// </summary>
        private bool _feedbackInit;
        
        [Inject]
        private IGuiManager _guiManager;

        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        private GuiControllerPlayerPanel _playerPanel;
        
        public GameEvent<GameEventArgs> OnPlayerInfoClick { get; } = new GameEvent<GameEventArgs>();
    
        public void Show()
        {
            TryCreate();
        }
        
        public void Hide()
        {
            Close();
        }

        public void UpdatePlayerInfo()
        {
            // Does nothing while no panel exists, e.g. when a name-change event arrives after
            // Hide.
            if (_playerPanel == null) return;
            
            var player = _playerManager.PlayerState;
            _playerPanel.PlayerInfoWidget.SetTag(player.Id);
            _playerPanel.PlayerInfoWidget.SetPlayerNick(player.Name);
            
            // Finds the active subscription, then the config entry with the same tier, and shows
            // that entry's Id. If either step finds nothing, the name is an empty string.
            var subscriptionName = _playerManager.GetActiveSubscription()
                .FlatMap(subscription =>
                    _playerManager.Config().Subscriptions.Entries.FirstOrNone(entry => entry.Tier == subscription.Tier))
                .Map(description => description.Id).GetOrElse(string.Empty);

            _playerPanel.PlayerInfoWidget.SetSubscription(subscriptionName);
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Each step is guarded or idempotent, so calling Hide and then Dispose is harmless.
        /// </summary>
        private void Close()
        {
            if (_playerPanel != null)
            {
                _playerPanel.Close();
                _playerPanel = null;
            }

            if (_feedbackInit)
            {
                _feedbackHandler.Uninit();
                _feedbackInit = false;
            }

            // Removes both the click redispatch and the name-change listener added in TryCreate.
            _subscribeAggregator.Unsubscribe();
        }
        
        private void TryCreate()
        {
            // Only one panel exists at a time; repeated Show calls are no-ops.
            if (_playerPanel != null)
                return;

            _playerPanel = _guiManager.CreateDialog<GuiControllerPlayerPanel, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.LobbyPlayerPanel,
                ShowDialogOptions.DefaultScreenOption,
                "commonUiResourceContext");

            _subscribeAggregator.Redispatch(_playerPanel.PlayerInfoWidget.OnClick, OnPlayerInfoClick);
            _subscribeAggregator.ListenEvent(_playerManager.OnPlayerNameChanged, UpdatePlayerInfo);

            _feedbackHandler.Init(_playerPanel.OnClickFeedback);

            // Fills the panel right away instead of waiting for the first name-change event.
            UpdatePlayerInfo();

            _feedbackInit = true;
        }
    }
}
