/*
 * Rebuilds the soft-currency pack list on each Sync, in the same steps as the hard list: drop
 * click subscriptions, clear the card dictionary, release assets and reload the progression view
 * description. Then each soft entry gets a card, stored under its index and synced against the
 * wallet, and its click is relayed through OnClickEvent. CustomUninit removes the subscriptions.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;
using Talvitec.Jas.Meta.Model.Wallets;

namespace Talvitec.Jas.Client.UI.CurrencyShop
{
    public class GuiControllerSoftPack : GuiControllerComponentBaseWithInnerControllers<ModelComponentDictionaryComponentsContainer>
    {
        private readonly SubscribeAggregator _subscribeAggregator = new();
        private GuiControllerCurrencySoftCard[] _cards;

        public GameEvent<GameEventSimpleArg<CurrencyShopSoftPackEntry>> OnClickEvent { get; } = new();

        public void Sync(CurrencyShopDescription currencyShopDescription, JasWallet wallet)
        {
            // Clearing before building keeps a re-sync, such as after a wallet change, from
            // relaying clicks from earlier cards or keeping their assets.
            _subscribeAggregator.Unsubscribe();
            Model.Model.Clear();
            ResourcesAggregator.ReleaseAllAssetHolders();

            IProgressionViewDescription progressionViewDescription = ResourcesAggregator
                .GetAsset<IProgressionViewDescription>(
                    "progressions/account_progression_reward_config",
                    "lobbyResourcesContext"
                )
                .Value;

            IReadOnlyCollection<CurrencyShopSoftPackEntry> entries = currencyShopDescription.SoftEntries;
            _cards = new GuiControllerCurrencySoftCard[entries.Count];

            var index = 0;
            foreach (CurrencyShopSoftPackEntry entry in entries)
            {
                GuiControllerCurrencySoftCard controller = RegistryInnerController(new GuiControllerCurrencySoftCard());
                // The card's container is added under its position as a string, so the view lists
                // cards in SoftEntries order.
                Model.Model.Add(index.ToString(), controller.Model.ComponentContainer.Value);
                // The wallet passes through to each card's prices widget, which marks the pack as
                // affordable or not.
                controller.Sync(entry, progressionViewDescription, wallet);

                _cards[index] = controller;
                _subscribeAggregator.ListenEvent<GameEventSimpleArg<CurrencyShopSoftPackEntry>>(controller.OnClickEvent, HandleClick);

                index++;
            }
        }
        
        protected override void CustomUninit()
        {
            base.CustomUninit();
            _subscribeAggregator.Unsubscribe();
        }

        private void HandleClick(object sender, GameEventSimpleArg<CurrencyShopSoftPackEntry> args)
        {
            // The card's args already carry its entry, so they are forwarded unchanged.
            OnClickEvent.Dispatch(sender, args);
        }
    }
}
