/*
 * Owns the lobby menu dialog for the rest of the client. The first Show creates the menu, choosing
 * its tabs by which content is locked, and later calls show, hide or select tabs on that one
 * instance. Tab change requests from the menu come out through OnChangeStateRequest. Dispose
 * closes the menu and drops the subscriptions.
 */
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Core.Components;
using Zenject;
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Meta.Model.Utils;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public class LobbyMenuStatesService : ILobbyMenuStates, IDisposable
    {
        public GameEvent<GameEventSimpleArg<string>> OnChangeStateRequest { get; } = new GameEvent<GameEventSimpleArg<string>>();

        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly ILockedContentManager _lockedContentManager;
        private GuiControllerLobbyMenu _lobbyMenu;
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        private static readonly LobbyMenuTab[] DefaultTabs = new[]
        {
            LobbyMenuTab.MainScreen,
            LobbyMenuTab.Hangar,
            LobbyMenuTab.Armory,
            LobbyMenuTab.ShopsHub
        };

        public void Show()
        {
            TryCreate();
            _lobbyMenu.Show();
        }

        /// <summary>
        /// Hide and Select use the instance set by TryCreate, so Show must be called before them.
        /// </summary>
        public void Hide()
        {
            _lobbyMenu.Hide();
        }

        public void Select(LobbyMenuTab state)
        {
            _lobbyMenu.Select(state);
        }

        /// <summary>
        /// Nulling the field lets a later Show create a fresh menu.
        /// </summary>
        public void Dispose()
        {
            if (_lobbyMenu != null)
            {
                _lobbyMenu.Close();
                _lobbyMenu = null;
            }

            _subscribeAggregator.Unsubscribe();
        }

        private void TryCreate()
        {
            if (_lobbyMenu != null)
                return;

            _lobbyMenu = _guiManager.CreateDialog<GuiControllerLobbyMenu, GuiComponentedView, ModelsComponentContainer>(GuiMap.LobbyMenuScreen, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
            // Locks are checked only when the menu is created. A lock change made later shows in
            // the tabs only after Dispose has run and Show builds the menu again.
            IEnumerable<LobbyMenuTab> tabs = DefaultTabs;

            if (_lockedContentManager.IsLocked(LockableContent.Shop))
                tabs = tabs.Except(LobbyMenuTab.ShopsHub);
            
            if (_lockedContentManager.IsLocked(LockableContent.Armory))
                tabs = tabs.Except(LobbyMenuTab.Armory);
            
            _lobbyMenu.SetupTabs(tabs);
            // Forwarding through the service means listeners subscribe once here and stay
            // subscribed when the menu is rebuilt after Dispose.
            _subscribeAggregator.Redispatch(_lobbyMenu.OnChangeStateRequest, OnChangeStateRequest);
        }
    }
}
