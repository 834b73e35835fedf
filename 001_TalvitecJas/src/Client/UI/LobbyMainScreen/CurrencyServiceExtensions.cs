/*
 * Shortcuts for showing or refreshing the currency bar with the standard pair of currencies, hard
 * then soft, and no tokens unless some are passed in.
 */
using System;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public static class CurrencyServiceExtensions
    {
        /// <summary>
        /// Shared by every call here; its order is the order in which entries are added, hard
        /// first.
        /// </summary>
        private static readonly Currency[] DefaultList = { Currencies.Hard, Currencies.Soft };

        public static void ShowDefaultCurrency(this ICurrenciesViewService service, bool showAddButton = true, bool showSettingsButton = false)
        {
            // Calls the Show overload without a layer, which in CurrenciesViewService means
            // UILayers.Screen.
            service.Show(DefaultList, Array.Empty<Currency>(), showAddButton, showSettingsButton);
        }
        
        public static void ShowDefaultCurrency(this ICurrenciesViewService service, UILayers layer, bool showAddButton = true, bool showSettingsButton = false)
        {
            service.Show(DefaultList, Array.Empty<Currency>(), layer, showAddButton, showSettingsButton);
        }
        
        public static void UpdateDefaultCurrency(this ICurrenciesViewService service, GuiControllerCurrencies controller,
            bool showAddButton = true, bool showSettingsButton = false)
        {
            service.UpdateWidget(controller, DefaultList, Array.Empty<Currency>(), showAddButton, showSettingsButton);
        }

        /// <summary>
        /// Always shows the add button and hides the settings button; the given tokens are listed
        /// beside the default pair.
        /// </summary>
        public static void ShowWithTokens(this ICurrenciesViewService service, params Currency[] tokens)
        {
            service.Show(DefaultList, tokens, true, false);
        }

    }
}
