/*
 * Card for a hard-currency pack bought through an IAP product. It extends the base card with a
 * price text and a click component, and it fills the shared card fields from the product's goods.
 * A view click is re-raised as OnClickEvent, carrying the pack entry last passed to Sync.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;
using UnityEngine;
using UnityEngine.Purchasing;
using Zenject;

namespace Talvitec.Jas.Client.UI.CurrencyShop
{
    public class GuiControllerCurrencyHardCard : GuiControllerCurrencyCard
    {
        public GameEvent<GameEventSimpleArg<CurrencyShopHardPackEntry>> OnClickEvent { get; } = new GameEvent<GameEventSimpleArg<CurrencyShopHardPackEntry>>();

        ModelComponentText _price;
        ModelComponentClicked _clicked;

        CurrencyShopHardPackEntry _entry;


        protected override void CustomInit()
        {
            // Runs first so the base card's components exist before this card adds "clicked" and
            // "price" to the same container.
            base.CustomInit();

            var modelContainer = Model.ComponentContainer.Value;
            _clicked = modelContainer.RegistryComponent("clicked", new ModelComponentClicked());
            _price = modelContainer.RegistryComponent("price", new ModelComponentText());

            SubscribeAggregator.ListenEvent(_clicked.OnEvent, HandleClick);
        }

        private void HandleClick(object sender, GameEventArgs args)
        {
            // Sends the entry stored by the latest Sync; before any Sync has run the field is
            // still null.
            OnClickEvent.Dispatch(sender, new GameEventSimpleArg<CurrencyShopHardPackEntry>(_entry));
        }

        public void Sync(
            CurrencyShopHardPackEntry packEntry,
            IProgressionViewDescription progressionViewDescription,
            IapProduct iapProduct,
            Product product)
        {
            SyncPack(packEntry, progressionViewDescription, iapProduct.Goods, true);
            _entry = packEntry;
            // A missing store product leaves the price blank instead of reading metadata from
            // null; otherwise the store's localized price string is shown unchanged.
            _price.Text.Value = product == null
                                    ? string.Empty
                                    : product.metadata.localizedPriceString;
        }
    }
}
