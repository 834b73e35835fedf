/*
 * Rebuilds the hard-currency pack list on each Sync: it drops old click subscriptions, clears the
 * card dictionary, releases loaded assets and reloads the progression view description. Then, for
 * each hard entry in order, it creates a card, stores the card's container under its index,
 * resolves the IAP product and its store Product, syncs the card and relays its click through
 * OnClickEvent. CustomUninit removes the click subscriptions.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;
using UnityEngine.Purchasing;

namespace Talvitec.Jas.Client.UI.CurrencyShop
{
    public class GuiControllerHardPack : GuiControllerComponentBaseWithInnerControllers<ModelComponentDictionaryComponentsContainer>
    {
        private readonly SubscribeAggregator _subscribeAggregator = new();
        private GuiControllerCurrencyHardCard[] _cards;

        public GameEvent<GameEventSimpleArg<CurrencyShopHardPackEntry>> OnClickEvent { get; } = new();

        public void Sync(CurrencyShopDescription currencyShopDescription, IapProductsCollection iapProductsCollection, ISingularController singularController)
        {
            // Unsubscribing, clearing and releasing come first so repeated syncs do not relay
            // clicks from earlier cards or keep their assets loaded.
            _subscribeAggregator.Unsubscribe();
            Model.Model.Clear();
            ResourcesAggregator.ReleaseAllAssetHolders();

            // The asset is loaded after the release above, so every card of this sync shares one
            // freshly held description.
            var progressionViewDescription = ResourcesAggregator
                .GetAsset<IProgressionViewDescription>(
                    "progressions/account_progression_reward_config",
                    "lobbyResourcesContext"
                )
                .Value;

            IReadOnlyCollection<CurrencyShopHardPackEntry> entries = currencyShopDescription.HardEntries;
            _cards = new GuiControllerCurrencyHardCard[entries.Count];

            var index = 0;
            foreach (CurrencyShopHardPackEntry entry in entries)
            {
                GuiControllerCurrencyHardCard controller = RegistryInnerController(new GuiControllerCurrencyHardCard());
                // Keys are the entry positions as strings, so three entries give "0", "1" and "2",
                // matching the order of HardEntries.
                Model.Model.Add(index.ToString(), controller.Model.ComponentContainer.Value);
                
                var iapProduct = iapProductsCollection.Get(entry.IapProductId);
                // The store Product is looked up by the IAP product's Id, not by the entry's
                // IapProductId, so the collection maps one to the other.
                Product product = singularController.GetProduct(iapProduct.Id);
                controller.Sync(entry, progressionViewDescription, iapProduct, product);

                _cards[index] = controller;
                // Every card's click goes to the same handler, which passes the entry on
                // unchanged.
                _subscribeAggregator.ListenEvent<GameEventSimpleArg<CurrencyShopHardPackEntry>>(controller.OnClickEvent, HandleClick);

                index++;
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _subscribeAggregator.Unsubscribe();
        }

        private void HandleClick(object sender, GameEventSimpleArg<CurrencyShopHardPackEntry> args)
        {
            OnClickEvent.Dispatch(sender, args);
        }
    }
}
