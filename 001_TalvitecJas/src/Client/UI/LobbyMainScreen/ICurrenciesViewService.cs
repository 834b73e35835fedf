/*
 * Shows the currencies widget with currency and token lists, optionally on a given UILayers layer.
 * Flags turn the add and settings buttons on or off, and events report clicks on add currencies,
 * add tokens and settings. UpdateWidget refreshes a GuiControllerCurrencies passed in by the
 * caller.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public interface ICurrenciesViewService : IDisposable
    {
        GameEvent<GameEventArgs> OnAddCurrenciesClicked { get; }
        GameEvent<GameEventArgs> OnAddTokensClicked { get; }
        GameEvent<GameEventArgs> OnSettingsClicked { get; }
        /// <summary>
        /// By default the add button is shown and the settings button hidden; the layered overload
        /// below adds only the UILayers argument.
        /// </summary>
        void Show(IEnumerable<Currency> currencies, IEnumerable<Currency> tokens, 
            bool showAddButton = true, bool showSettingsButton = false);

        void Show(IEnumerable<Currency> currencies, IEnumerable<Currency> tokens, UILayers layer,
            bool showAddButton = true, bool showSettingsButton = false);

        void UpdateWidget(GuiControllerCurrencies controllerCurrencies, 
            IEnumerable<Currency> currencies, IEnumerable<Currency> tokens, 
            bool showAddButton = true, bool showSettingsButton = false);

        void Close();
    }
}
