/*
 * Keeps a single currency bar dialog on screen and fills it with wallet balances for a chosen list
 * of currencies and tokens. Show creates the dialog on its first call and forwards its three
 * button events to this service's own events. It then draws the balances at once and redraws them
 * whenever the player state changes. Close, which Dispose also runs, closes the dialog and drops
 * every subscription, so the next Show builds a new dialog. UpdateWidget fills a controller that
 * someone else owns, without keeping it.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public sealed class CurrenciesViewService : ICurrenciesViewService, IDisposable
    {
        [Inject]
        private readonly IGuiManager _guiManager;
        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager;

        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        public GameEvent<GameEventArgs> OnAddCurrenciesClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnAddTokensClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnSettingsClicked { get; } = new GameEvent<GameEventArgs>();

        private IEnumerable<Currency> _currencies;
        private IEnumerable<Currency> _tokens;
        
        private GuiControllerCurrencies _view;

        public void Show(IEnumerable<Currency> currencies, IEnumerable<Currency> tokens, UILayers layer,
            bool showAddButton = true, bool showSettingsButton = false)
        {
            var showDialogOptions = new ShowDialogOptions(ShowDialogMode.Cascade, layer, false, false, false);

            // The dialog is reused across Show calls until Close sets _view back to null; later
            // calls only change the button states and the lists.
            if (_view == null)
            {
                _view = _guiManager.CreateDialog<GuiControllerCurrencies, GuiComponentedView,
                    Core.Components.ModelsComponentContainer>(GuiMap.Currencies, showDialogOptions, "lobbyResourcesContext");
            }

            // Clicks on the dialog's buttons are sent again through this service's events, so
            // callers listen here rather than on the dialog.
            _subscribeAggregator.Redispatch(_view.OnAddButtonClicked, OnAddCurrenciesClicked);
            _subscribeAggregator.Redispatch(_view.OnAddTokensButtonClicked, OnAddTokensClicked);
            _subscribeAggregator.Redispatch(_view.OnSettingsButtonClicked, OnSettingsClicked);
            _view.SetAddButtonState(showAddButton);
            _view.SetSettingsButtonState(showSettingsButton);

            // The lists are stored so the parameterless UpdateCurrencies can redraw them after
            // later player state changes.
            _currencies = currencies;
            _tokens = tokens;
            UpdateCurrencies();
            _subscribeAggregator.ListenEvent(_playerManager.OnPlayerStateChanged, UpdateCurrencies);
        }

        /// <summary>
        /// Neither stores the controller nor listens for player changes, so the caller must call
        /// again to refresh the amounts.
        /// </summary>
        public void UpdateWidget(GuiControllerCurrencies controllerCurrencies, IEnumerable<Currency> currencies, IEnumerable<Currency> tokens,
            bool showAddButton = true, bool showSettingsButton = false)
        {
            controllerCurrencies.SetAddButtonState(showAddButton);
            controllerCurrencies.SetSettingsButtonState(showSettingsButton);

            UpdateCurrencies(currencies, tokens, controllerCurrencies);
        }

        public void Show(IEnumerable<Currency> currencies, IEnumerable<Currency> tokens, bool showAddButton = true, bool showSettingsButton = false)
        {
            Show(currencies, tokens, UILayers.Screen, showAddButton, showSettingsButton);
        }

        public void Close()
        {
            _view?.Close();
            _view = null;
            // Dropping the subscriptions also detaches UpdateCurrencies from player state changes,
            // since it would otherwise draw into the nulled view.
            _subscribeAggregator.Unsubscribe();
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Rebuilds both sections from scratch: each is cleared, then one entry per currency is
        /// added in sequence order, with the amount read from the wallet at this moment.
        /// </summary>
        private void UpdateCurrencies(IEnumerable<Currency> currencies, IEnumerable<Currency> tokens, GuiControllerCurrencies controllerCurrencies)
        {
            controllerCurrencies.ClearCurrencies();
            foreach (var currency in currencies)
            {
                controllerCurrencies.Add(currency, _playerManager.Wallet.Get(currency));
            }

            controllerCurrencies.ClearTokens();
            foreach (var currency in tokens)
            {
                controllerCurrencies.AddToken(currency, _playerManager.Wallet.Get(currency));
            }
        }
        
        /// <summary>
        /// Redraws the stored lists into the dialog opened by Show; this is the handler for player
        /// state changes.
        /// </summary>
        private void UpdateCurrencies()
        {
            UpdateCurrencies(_currencies, _tokens, _view);
        }
    }
}
