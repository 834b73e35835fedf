/*
 * Shop state for subscriptions. On entry it shows an error dialog leading back to the main screen
 * when the shop is disabled. Otherwise it builds the screen from the non-offer entries and wires
 * back, buy and add-currency clicks to state changes or the purchase controller. On exit it tears
 * all of that down and stops any purchase in flight.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Zenject;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class SubscriptionsShopState : BaseShopState
    {
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly SubscribeAggregator _subscribeAggregator;
        [Inject] private readonly ICurrenciesViewService _currenciesViewService;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly SubscriptionPurchaseController _purchaseController;

        private GuiControllerSubscriptionsShopScreen _screen;
        
        public SubscriptionsShopState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(
            blackboard,
            analyticsClient) { }

        protected override string ShopName => "subscriptions_shop_state";

        protected override void CustomEnter()
        {
            base.CustomEnter();

            // The dialog coroutine only runs once registered on the process aggregator. The early
            // return leaves _screen null, which CustomExit tolerates.
            if (_playerManager.IsSubscriptionShopDisabled())
            {
                var coroutine = GuiManager.ShowErrorDialog(
                    "error_dialog_title",
                    "error_dialog_description",
                    "error_dialog_accept",
                    ChangeState<MainScreenState>);
                _processAggregator.RegisterIEnumerateProcessor(coroutine);
                return;
            }

            _screen = GuiManager.CreateScreen<GuiControllerSubscriptionsShopScreen>(GuiMap.SubscriptionsShopScreen);
            IEnumerable<SubscriptionsShop.Entry> subscriptions = _playerManager.Config().SubscriptionsShop
                .GetNonOffersEntries();
            _screen.AddCards(subscriptions);

            // The back button leads to the shop hub, not to the main screen.
            _subscribeAggregator.ListenEvent(_screen.OnBackClick, ChangeState<ShopHubScreenState>);
            _subscribeAggregator.ListenEvent(_screen.OnBuyClick, OnBuySubscriptionClick);

            _currenciesViewService.ShowDefaultCurrency(true, false);
            // The currency bar's add button opens the currency shop and records the add-currency
            // button as where it was opened from.
            _subscribeAggregator.ListenEvent(_currenciesViewService.OnAddCurrenciesClicked,
                () => ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton));
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            // _screen is null when entry took the disabled-shop path.
            _screen?.Close();
            _subscribeAggregator.Unsubscribe();
            _currenciesViewService.Close();

            // Leaving the state abandons a purchase that is still waiting, so its completion
            // callback never fires.
            _purchaseController.StopPurchaseProcess();
            _processAggregator.UnInit();
        }

        private void OnBuySubscriptionClick(object sender, GameEventSimpleArg<string> args)
        {
            // The click argument is the SKU. On completion the state requests a change to
            // SubscriptionsShopState, this same state.
            _purchaseController.InitiateSubscriptionPurchase(args.Value,
                ChangeState<SubscriptionsShopState>);
        }
    }
}
