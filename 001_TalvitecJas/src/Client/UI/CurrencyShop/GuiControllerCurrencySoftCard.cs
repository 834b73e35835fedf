/*
 * Backs one soft-currency pack card: CustomInit registers a click model and a prices widget inside
 * the card's container, and Sync fills the shared pack view, remembers the entry and shows its
 * single price against the wallet. Clicks are forwarded through OnClickEvent carrying the entry
 * last passed to Sync.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Components.Models;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;
using Talvitec.Jas.Meta.Model.Wallets;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.CurrencyShop
{
    public class GuiControllerCurrencySoftCard : GuiControllerCurrencyCard
    {
        private ModelComponentClicked _clicked;
        private GuiControllerPricesWidget _pricesWidget;
        private CurrencyShopSoftPackEntry _entry;

        public GameEvent<GameEventSimpleArg<CurrencyShopSoftPackEntry>> OnClickEvent { get; } = new();

        protected override void CustomInit()
        {
            base.CustomInit();

            var container = Model.ComponentContainer.Value;
            _clicked = container.RegistryComponent<ModelComponentClicked>("clicked", new ModelComponentClicked());
            // The widget stores its own container in this card's container under "prices", so the
            // card's view can bind to the price fields.
            _pricesWidget = RegistryInnerController(new GuiControllerPricesWidget("prices", container));
            SubscribeAggregator.ListenEvent<GameEventArgs>(_clicked.OnEvent, HandleClick);
        }

        private void HandleClick(object sender, GameEventArgs args)
        {
            // The dispatched entry is whatever Sync stored last; before the first Sync it is null.
            OnClickEvent.Dispatch(sender, new GameEventSimpleArg<CurrencyShopSoftPackEntry>(_entry));
        }
        
        public void Sync(CurrencyShopSoftPackEntry packEntry, IProgressionViewDescription progressionViewDescription, JasWallet wallet)
        {
            SyncPack(packEntry, progressionViewDescription, packEntry.RewardsContainer, false);
            _entry = packEntry;
            // The pack has one price, so the widget gets a one-element array; its currency decides
            // whether it fills the soft, hard or extra-currency fields.
            _pricesWidget.Sync(new[] { packEntry.Price }, wallet);
        }
    }
}
