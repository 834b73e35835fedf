/*
 * Shows the shop hub screen together with the lobby menu and the currency bar, and turns their
 * events into state changes. Each hub button opens a shop tagged as opened from the hub, menu tabs
 * switch to other lobby states, and the add-currency button opens the currency shop. CustomExit
 * closes the screen and views, disposes the menu and drops every listener.
 */
using System;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.ShopHub;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.States
{
    public sealed class ShopHubScreenState : BaseApplicationState
    {
        [Inject] private readonly ILobbyMenuStates _viewLobbyMenuStates;
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly ICurrenciesViewService _currenciesView;

        private GuiControllerShopHub _hubScreen;
        
        /// <summary>
        /// Created per state instance instead of being injected; CustomExit unsubscribes all of its
        /// listeners at once.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        
        public ShopHubScreenState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient)
            : base(blackboard, analyticsClient) { }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            _hubScreen = _guiManager.CreateDialog<GuiControllerShopHub, GuiComponentedView, ModelsComponentContainer>(GuiMap.ShopsHub, 
                ShowDialogOptions.DefaultScreenOption, ApplicationContext.commonUiResourceContext);
            
            _subscribeAggregator.ListenEvent<GameEventArgs>(_hubScreen.OnLootBoxesClicked, ToShop<LootBoxesShopState>);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_hubScreen.OnSubscriptionsClicked, ToShop<SubscriptionsShopState>);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_hubScreen.OnCurrencyShopClicked, ToShop<CurrencyShopState>);
            
            _viewLobbyMenuStates.Show();
            // The hub tab is marked as selected before the tab-change listener is attached.
            _viewLobbyMenuStates.Select(LobbyMenuTab.ShopsHub);
            _subscribeAggregator.ListenEvent<GameEventSimpleArg<string>>(_viewLobbyMenuStates.OnChangeStateRequest, HandleMenuTabChange);
            
            _currenciesView.ShowDefaultCurrency(true, false);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_currenciesView.OnAddCurrenciesClicked,
                () => ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton));
        }

        /// <summary>
        /// Every shop opened from the hub gets the same ShopsHub source, whatever the shop type.
        /// </summary>
        private void ToShop<TState>() where TState : BaseShopState
        {
            ChangeState<TState, ShopOpenerInfo>(ShopOpenerInfo.ShopsHub);
        } 
        
        protected override void CustomExit()
        {
            base.CustomExit();
            
            // The null-conditional close lets exit run even when the screen was never created.
            _hubScreen?.Close();
            _hubScreen = null;
            _currenciesView.Close();
            _viewLobbyMenuStates.Dispose();
            _subscribeAggregator.Unsubscribe();
        }

        private void HandleMenuTabChange(object sender, GameEventSimpleArg<string> args)
        {
            // Tab ids arrive as plain strings from the lobby menu; "storeId" leaves the hub as it
            // is, and an unknown id throws ArgumentOutOfRangeException.
            switch (args.Value)
            {
                case "mainScreen":
                    ChangeState<MainScreenState>();
                    return;
                case "armory":
                    ChangeState<ArmoryHubScreenState>();
                    return;
                case "hangar":
                    ChangeState<HangarState>();
                    return;
                case "storeId":
                    return;
                default:
                    throw new ArgumentOutOfRangeException($"{this}.{nameof(HandleMenuTabChange)} not implemented: {args.Value}");
            }
        }
    }
}
