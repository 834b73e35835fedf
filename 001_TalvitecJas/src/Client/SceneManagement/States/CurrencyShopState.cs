/*
 * Runs the currency shop as an application state. On enter it opens the shop dialog, loads the
 * currency icon settings, draws both pack lists from the player's config and wallet, and routes
 * every button event through one subscribe aggregator. Soft packs are paid from the wallet:
 * clicking one opens a confirmation popup, and confirming queues a buy command that runs as a
 * coroutine. Hard packs start a store purchase and redraw the screen on the next player state
 * change. Sync redraws everything from the current tab flag, and CustomExit releases the popup,
 * listeners, assets and screen.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Jas.Client.UI.CurrencyShop;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Commons;
using Price = Talvitec.Jas.Meta.Model.Price;

namespace Talvitec.Jas.Client.SceneManagement.States
{
    public sealed class CurrencyShopState : BaseShopState
    {
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly ICurrenciesViewService _currenciesView;
        [Inject] private readonly IResourceContextManager _resourceContextManager;
        [Inject] private readonly ILocalizationManager _localizationManager;
        [Inject] private readonly ISingularController _singularController;
        [Inject] private readonly ISoundService _soundService;
        [Inject] private readonly IContentHighlightController _contentHighlightController;

        /// <summary>
        /// True while OnPurchaseCompleted is attached to OnPlayerStateChanged. BuyHardPack reads it
        /// to detach the handler before attaching it again, so at most one such subscription
        /// exists.
        /// </summary>
        private bool _hasPlayerManagerSubscription;
        /// <summary>
        /// Holds every listener this state adds. CustomExit drops them all with one Unsubscribe,
        /// while the popup's three listeners are also removed one by one whenever the popup closes.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        /// <summary>
        /// Holders returned by LoadAsset, kept so UnloadAllAssets can release exactly what was
        /// loaded.
        /// </summary>
        private readonly List<IResourceHolder> _resourceHolders = new List<IResourceHolder>();

        private const string ScreenNameLocalizationKey = "currency_shop_screen_title";

        private GuiControllerCurrencyShop _screen;
        private GuiControllerPurchaseConfirmationPopUp _purchaseConfirmationScreen;

        private CurrencyIconsSettings _currencySettings;

        /// <summary>
        /// Selected tab: true shows soft packs and false shows hard packs. Sync passes it to the
        /// screen.
        /// </summary>
        private bool _isSoftPacks = true;

        /// <summary>
        /// Pack whose popup was opened last. The confirm handler receives no pack, so BuySoftPack
        /// reads this field instead; it is set back to null after the buy command finishes.
        /// </summary>
        private CurrencyShopSoftPackEntry _selectedSoftPack;

        public CurrencyShopState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
        }

        protected override string ShopName => "currency_shop";

        /// <summary>
        /// The screen must be created before Sync and before the listeners below, because all of
        /// them dereference _screen.
        /// </summary>
        protected override void CustomEnter()
        {
            base.CustomEnter();

            _screen = _guiManager.CreateDialog<GuiControllerCurrencyShop, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.CurrencyShop, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");

            // Needed later by the popup to describe the price currency. Like every LoadAsset call,
            // the holder is kept until exit.
            _currencySettings = LoadAsset<CurrencyIconsSettings>("Settings/CurrencyIconsSettings",
                "lobbyResourcesContext");

            _screen.NavigationWidget.SetScreenName(ScreenNameLocalizationKey);

            Sync();
            
            _subscribeAggregator.ListenEvent<GameEventArgs>(_screen.NavigationWidget.OnClickBack, HandleClickBack);

            _subscribeAggregator.ListenEvent<GameEventSimpleArg<CurrencyShopSoftPackEntry>>(_screen.SoftPackController.OnClickEvent, HandleClickSoftPack);
            _subscribeAggregator.ListenEvent<GameEventSimpleArg<CurrencyShopHardPackEntry>>(_screen.HardPackController.OnClickEvent, HandleClickHardPack);

            _subscribeAggregator.ListenEvent<GameEventArgs>(_screen.OnHardPackClicked, HandleClickHardPacks);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_screen.OnSoftPackClicked, HandleClickSoftPacks);
            
            // Keeps the back button highlight in step with the menu tab highlight whenever that
            // value changes.
            _subscribeAggregator.ListenEvent(
                _contentHighlightController.MenuTab.OnValueChanged,
                UpdateBackButtonHighlight);
        }

        /// <summary>
        /// Reads the config and wallet again on each call, so calling it after a purchase or a tab
        /// switch shows current amounts. The currencies view is closed before ShowDefaultCurrency
        /// so it is reset to the default set. Requires _screen to be non-null.
        /// </summary>
        private void Sync()
        {
            var currencyShopDescription = _playerManager.PlayerState.Config.Value.CurrencyShopDescription;
            var iapProducts = _playerManager.PlayerState.Config.Value.IapProducts;
            var wallet = _playerManager.Wallet;

            _screen.SetSoftCurrencySelected(_isSoftPacks);

            _screen.SoftPackController.Sync(currencyShopDescription, wallet);

            _screen.HardPackController.Sync(currencyShopDescription, iapProducts, _singularController);

            _currenciesView.Close();
            _currenciesView.ShowDefaultCurrency();
            
            UpdateBackButtonHighlight();
        }

        /// <summary>
        /// Builds the popup for one soft pack. Only the first entry of the first reward group
        /// supplies the image and description, so the pack needs at least one group holding at
        /// least one entry.
        /// </summary>
        private void CreateSoftPackPurchaseConfirmationScreen(
            CurrencyShopSoftPackEntry pack)
        {
            _purchaseConfirmationScreen =
                _guiManager
                    .CreateDialog<GuiControllerPurchaseConfirmationPopUp, GuiComponentedView, ModelsComponentContainer>(
                        GuiMap.ItemPurchaseConfirmationPopUp,
                        ShowDialogOptions.DefaultDialogOption,
                        "commonUiResourceContext");


            // Loaded on each popup opening, so each opening adds another holder to
            // _resourceHolders; none of them is released before UnloadAllAssets runs on exit.
            var progressionViewDescription =
                LoadAsset<IProgressionViewDescription>("progressions/account_progression_reward_config",
                    "lobbyResourcesContext");

            var reward = pack.RewardsContainer.Groups[0].Entries[0];
            var imageView =
                progressionViewDescription
                    .GetViewDescriptionParamForContainer<ViewImageComponent>(
                        "image", pack.RewardsContainer, reward.Thing);
            var textView =
                progressionViewDescription
                    .GetViewDescriptionParamForContainer<ViewTextComponent>("shortDescription", pack.RewardsContainer, reward.Thing);

            var price = pack.Price;

            var image = imageView.Image;
            var description = _localizationManager.GetTranslate(textView.Text);
            var currency = price.Currency;
            var currencyPackDesc = _currencySettings.GetDescription(currency);

            _purchaseConfirmationScreen.SetItem(description, image, price.Amount, currencyPackDesc);

            // The comparison is >=, so a wallet of 100 against a price of 100 is enough. A wallet
            // of 80 against a price of 100 is not, and the popup then shows the not-enough text
            // set below.
            var hasEnoughCurrency = _playerManager.Wallet.Get(currency) >= price.Amount;
            _purchaseConfirmationScreen.SetIsEnoughCurrency(hasEnoughCurrency);
            _purchaseConfirmationScreen.SetNotEnoughCurrencyText(_localizationManager.GetNotEnoughCurrencyText(currency));

            // These three listeners are removed in ClosePurchaseConfirmationScreen with the same
            // handler references.
            _subscribeAggregator.ListenEvent<GameEventArgs>(
                _purchaseConfirmationScreen.OnCancelClicked,
                OnCancelTokenPurchase);

            _subscribeAggregator.ListenEvent<GameEventArgs>(
                _purchaseConfirmationScreen.OnPurchaseClicked,
                OnConfirmTokenPurchase);
            
            _subscribeAggregator.ListenEvent<GameEventArgs>(
                _purchaseConfirmationScreen.OnGetCurrencyClicked,
                OnGetCurrencyClicked);
        }

        /// <summary>
        /// Can be called when no popup is open: the null check skips the unsubscribe and close
        /// steps. Cancel, confirm, get-currency and CustomExit all call it.
        /// </summary>
        private void ClosePurchaseConfirmationScreen()
        {
            if (_purchaseConfirmationScreen != null)
            {
                _subscribeAggregator.UnsubscribeEvent<GameEventArgs>(
                    _purchaseConfirmationScreen.OnCancelClicked,
                    OnCancelTokenPurchase);

                _subscribeAggregator.UnsubscribeEvent<GameEventArgs>(
                    _purchaseConfirmationScreen.OnPurchaseClicked,
                    OnConfirmTokenPurchase);
                
                _subscribeAggregator.UnsubscribeEvent<GameEventArgs>(
                    _purchaseConfirmationScreen.OnGetCurrencyClicked,
                    OnGetCurrencyClicked);

                _purchaseConfirmationScreen.Close();
            }

            _purchaseConfirmationScreen = null;
        }

        private void OnCancelTokenPurchase(object sender, GameEventArgs args)
        {
            ClosePurchaseConfirmationScreen();
        }

        private void SendPurchaseCommand()
        {
            _processAggregator.RegisterIEnumerateProcessor(BuySoftPack());
        }

        private void OnConfirmTokenPurchase(object sender, GameEventArgs args)
        {
            // The popup is closed before the purchase is queued. BuySoftPack does not need the
            // popup because it reads _selectedSoftPack.
            ClosePurchaseConfirmationScreen();
            SendPurchaseCommand();
        }

        private void OnGetCurrencyClicked(object sender, GameEventArgs args)
        {
            // "Get currency" closes the popup and switches to the hard pack tab, then redraws it.
            ClosePurchaseConfirmationScreen();
            _isSoftPacks = false;
            Sync();
        }

        private void HandleClickSoftPack(object sender, GameEventSimpleArg<CurrencyShopSoftPackEntry> args)
        {
            _selectedSoftPack = args.Value;

            CreateSoftPackPurchaseConfirmationScreen(args.Value);
        }

        private void HandleClickHardPack(object sender, GameEventSimpleArg<CurrencyShopHardPackEntry> args)
        {
            // Hard packs skip the confirmation popup and go straight to purchase.
            _processAggregator.RegisterIEnumerateProcessor(BuyHardPack(args.Value));
        }


        private void HandleClickBack(object sender, GameEventArgs args)
        {
            ChangeState<ShopHubScreenState>();
        }
        
        private void HandleClickHardPacks(object sender, GameEventArgs args)
        {
            // Clicking the tab that is already selected does nothing, so no redundant Sync runs.
            if (!_isSoftPacks)
            {
                return;
            }
            
            _isSoftPacks = false;
            Sync();
        }

        private void HandleClickSoftPacks(object sender, GameEventArgs args)
        {
            if (_isSoftPacks)
            {
                return;
            }
            
            _isSoftPacks = true;
            Sync();
        }

        /// <summary>
        /// The popup is closed while its listeners are still registered, then every remaining
        /// listener is dropped, then the assets and the screen are released.
        /// </summary>
        protected override void CustomExit()
        {
            base.CustomExit();

            ClosePurchaseConfirmationScreen();

            _subscribeAggregator.Unsubscribe();
            _currenciesView.Close();

            UnloadAllAssets();
            _screen?.Close();
            _screen = null;
        }

        /// <summary>
        /// Runs through the process aggregator. It waits for the buy command to finish, then clears
        /// the selection, plays the received sound and calls Sync so the wallet and lists show the
        /// new amounts.
        /// </summary>
        private IEnumerator BuySoftPack()
        {
            Ensure.NotNull(_selectedSoftPack, $"{nameof(_selectedSoftPack)} is null");

            var command = BuyCurrencyPackCommandV1.Create(_selectedSoftPack.Id);

            yield return _playerManager.ExecuteCommand(command).WaitWithCoroutine();

            _selectedSoftPack = null;
            _soundService.SendUISoundEvent(UISoundEventTypes.CurrencyReceived);

            Sync();
        }

        /// <summary>
        /// The coroutine ends at once after starting the purchase through the Unity IAP codeless
        /// store listener. The result is picked up later by OnPurchaseCompleted, which fires on the
        /// next player state change. Any earlier handler is detached first, so repeated clicks do
        /// not stack subscriptions.
        /// </summary>
        private IEnumerator BuyHardPack(CurrencyShopHardPackEntry hardPackEntry)
        {
            Ensure.NotNull(hardPackEntry, $"{nameof(hardPackEntry)} is null");
            
            if (_hasPlayerManagerSubscription)
            {
                _playerManager.OnPlayerStateChanged.RemoveSubscription(OnPurchaseCompleted);
            }
            
            _playerManager.OnPlayerStateChanged.AddSubscription(OnPurchaseCompleted);
            _hasPlayerManagerSubscription = true;
            
            var simulatorProductId = hardPackEntry.IapProductId;

            UnityEngine.Purchasing.CodelessIAPStoreListener.Instance.InitiatePurchase(simulatorProductId.Value);
            
            yield break;
        }

        /// <summary>
        /// Detaches itself on the first player state change after a hard pack purchase starts, so
        /// it runs at most once per purchase, then redraws the screen.
        /// </summary>
        private void OnPurchaseCompleted(object sender, GameEventArgs args)
        {
            _playerManager.OnPlayerStateChanged.RemoveSubscription(OnPurchaseCompleted);
            _hasPlayerManagerSubscription = false;

            Sync();
        }

        /// <summary>
        /// Wrapper that returns the loaded value instead of passing it through an out parameter.
        /// The holder is recorded just the same.
        /// </summary>
        private T LoadAsset<T>(string path, string contextName)
        {
            LoadAsset<T>(path, contextName, out var value);

            return value;
        }

        private void LoadAsset<T>(string path, string contextName, out T value)
        {
            var contextAddresses = _resourceContextManager.GetAsset<T>(path, contextName);

            // Every loaded asset is recorded for UnloadAllAssets.
            _resourceHolders.Add(contextAddresses);

            value = contextAddresses.Value;
        }

        /// <summary>
        /// Releases the holders in load order, then clears the list so a second call releases
        /// nothing twice.
        /// </summary>
        private void UnloadAllAssets()
        {
            foreach (var resourceHolder in _resourceHolders)
            {
                _resourceContextManager.ReleaseAssetHolder(resourceHolder);
            }

            _resourceHolders.Clear();
        }
        
        /// <summary>
        /// The back button is highlighted whenever MenuTab holds any value. Uses _screen, so it is
        /// only valid while the screen is open, which holds because its listener is added in
        /// CustomEnter and dropped in CustomExit.
        /// </summary>
        private void UpdateBackButtonHighlight()
        {
            var highlightedTab = _contentHighlightController.MenuTab.Value;
            _screen.NavigationWidget.SetBackButtonHighlight(highlightedTab.HasValue);
        }
    }
}
