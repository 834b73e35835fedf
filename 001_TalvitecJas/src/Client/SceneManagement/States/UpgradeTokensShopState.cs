/*
 * Runs the upgrade-token shop as a scene state. On enter it opens the shop screen, picks the
 * character or weapon category (taken from data passed in before entry, or Character if none was
 * passed) and wires the UI events to handlers. Sync redraws today's and the next day's token sets
 * from the player's shop schedule and wallet, and restarts a countdown to the next midnight that
 * calls Sync again when it runs out. Buying a token or unlocking the next day opens a confirmation
 * dialog, and confirming runs a coroutine that executes a player command and then calls Sync.
 * CustomExit closes the dialogs, drops the listeners, stops the countdown, releases the loaded
 * assets and forgets the passed-in category.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Meta;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.UnlockSlotDialog;
using Talvitec.Jas.Client.UI.UpgradeTokensShop;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.SceneManagement.States
{
    public class UpgradeTokensShopState : BaseStateWithAnalytics, IStateDataReceiver<UpgradeTokenCategory>
    {
        private const string ScreenNameLocalizationKey = "upgrade_shop_screen_title";

        private static readonly ILog Log = LogManager.CreateLog<UpgradeTokensShopState>();

        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly ICurrenciesViewService _currenciesView;
        [Inject] private readonly IResourceContextManager _resourceContextManager;
        [Inject] private readonly ILocalizationManager _localizationManager;
        [Inject] private readonly IDateTimeProvider _dateTimeProvider;
        [Inject] private readonly ISoundService _soundService;
        [Inject] private readonly IContentHighlightController _contentHighlightController;

        private GuiControllerUpgradeTokensShop _screen;
        private GuiControllerPurchaseConfirmationPopUp _purchaseConfirmationScreen;
        private GuiControllerBuyAuxiliaryItemDialog _unlockNextDayDialog;
        private ICoroutineProcessor _nextDayUnlockProcessor;
        private CurrencyIconsSettings _currencySettings;
        private Currency _selectedToken;
        /// <summary>
        /// Set only by SetStateData and read once in CustomEnter. It is reset to None on exit, so a
        /// later entry with no data falls back to Character.
        /// </summary>
        private Maybe<UpgradeTokenCategory> _selectedCategory;
        /// <summary>
        /// Non-null while a player command is running. BuyToken and UnlockNextDay return at once
        /// while it is set, so a second request made during a command is dropped, not queued.
        /// </summary>
        private Task<JasPlayer> _currentTask;

        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        private readonly List<IResourceHolder> _resourceHolders = new List<IResourceHolder>();
        /// <summary>
        /// The category in use after entry. GetSelectedCategory maps it to the enum, and the two
        /// tab handlers flip it before calling Sync.
        /// </summary>
        private bool _isCharacterTokens = true;

        public UpgradeTokensShopState(IAnalyticsClient analyticsClient) : base(analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();

            // GetOrElse gives Character when no category was passed, so a plain entry shows
            // character tokens.
            _isCharacterTokens = _selectedCategory.GetOrElse(UpgradeTokenCategory.Character) == UpgradeTokenCategory.Character;

            _screen = _guiManager.CreateDialog<GuiControllerUpgradeTokensShop, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.UpgradeTokensShop,
                ShowDialogOptions.DefaultScreenOption,
                "commonUiResourceContext");

            // Loaded through LoadAsset so its holder is recorded and released by UnloadAllAssets
            // on exit. CreateTokenPurchaseConfirmationScreen reads it for the price description.
            _currencySettings = LoadAsset<CurrencyIconsSettings>("Settings/CurrencyIconsSettings", "lobbyResourcesContext");

            _screen.NavigationWidget.SetScreenName(ScreenNameLocalizationKey);

            // Runs after _screen is assigned, because Sync returns early when there is no screen.
            // This first call also starts the countdown that CustomExit later stops.
            Sync();

            _subscribeAggregator.ListenEvent(_screen.NavigationWidget.OnClickBack, HandleClickBack);

            _subscribeAggregator.ListenEvent(_screen.TodayUpgradeTokensControllerUpgrade.OnClickEvent, HandleClickTodayToken);
            _subscribeAggregator.ListenEvent(_screen.NextDayUpgradeTokensControllerUpgrade.OnClickEvent, HandleClickNextDayToken);
            _subscribeAggregator.ListenEvent(_screen.OnUnlockNextDayClicked, HandleClickNextDayUnlock);

            _subscribeAggregator.ListenEvent(_screen.OnCharacterTokensClicked, HandleClickCharacterTokens);
            _subscribeAggregator.ListenEvent(_screen.OnWeaponTokensClicked, HandleClickWeaponTokens);
            
            // Re-evaluates the back button highlight whenever the highlighted menu tab changes,
            // not only during Sync.
            _subscribeAggregator.ListenEvent(_contentHighlightController.MenuTab.OnValueChanged, UpdateBackButtonHighlight);
        }

        private void Sync()
        {
            // A command can complete after the state has exited; with no screen there is nothing to sync.
            if (_screen == null)
            {
                return;
            }

            // Sync runs on every category switch and after every command, so the running countdown
            // is stopped before a new one starts. Without this, several timers would write the
            // label and each would call Sync at midnight.
            _nextDayUnlockProcessor?.Stop();
            _nextDayUnlockProcessor = _processAggregator.RegisterIEnumerateProcessor(StartTimer());

            var now = _dateTimeProvider.Now;
            var currentCategory = GetSelectedCategory();
            var shop = _playerManager.PlayerState.UpgradeTokensShop;
            var wallet = _playerManager.Wallet;

            // Both sets are for the current category. Today uses the current time and the next day
            // uses the same time plus one day.
            var todaySetOfTokens = shop.Schedule.GetSetOfTokensOnDate(now, currentCategory).Entries;
            var nextDaySetOfTokens = shop.Schedule.GetSetOfTokensOnDate(now.AddDays(1), currentCategory).Entries;
            var isNextDayUnlocked = shop.IsNextDayUnlocked(currentCategory);
            
            // Today's set is always shown as unlocked. The next day's set follows the shop's
            // unlock flag for this category.
            _screen.TodayUpgradeTokensControllerUpgrade.Sync(todaySetOfTokens, wallet, shop, true);
            _screen.NextDayUpgradeTokensControllerUpgrade.Sync(nextDaySetOfTokens, wallet, shop, isNextDayUnlocked);
            _screen.SetNextDayUnlocked(isNextDayUnlocked);
            _screen.SetCharacterTokens(_isCharacterTokens);

            // Closing and reopening the currency bar redraws it with the wallet as it is after a
            // purchase.
            _currenciesView.Close();
            _currenciesView.ShowDefaultCurrency(true, false);

            // Removing the handler before adding it keeps at most one registration, even though
            // Sync runs many times while the state is active.
            SubscribeAggregator.UnsubscribeEvent(_currenciesView.OnAddCurrenciesClicked, OnAddCurrenciesClicked);
            SubscribeAggregator.ListenEvent(_currenciesView.OnAddCurrenciesClicked, OnAddCurrenciesClicked);

            UpdateBackButtonHighlight();
        }

        private void CreateTokenPurchaseConfirmationScreen(Currency token)
        {
            _purchaseConfirmationScreen = _guiManager.CreateDialog<GuiControllerPurchaseConfirmationPopUp, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.ItemPurchaseConfirmationPopUp,
                ShowDialogOptions.DefaultDialogOption,
                "commonUiResourceContext");

            var tokenIcons = LoadAsset<TokenIconsSettings>("Settings/TokenIconsSettings", "lobbyResourcesContext");

            // LINQ First throws InvalidOperationException if the clicked token is not among the
            // shop's available tokens.
            var priceEntry = _playerManager.PlayerState.UpgradeTokensShop
                .GetAvailableTokens()
                .First(e => e.UpgradeToken == token)
                .Price;

            var tokenIcon = tokenIcons.TryGet(token);
            var name = _localizationManager.GetTokenName(token);

            var currency = priceEntry.Currency;
            var currencyDescription = _currencySettings.GetDescription(currency);

            _purchaseConfirmationScreen.SetItem(name, tokenIcon, priceEntry.Amount, currencyDescription);

            // This compares the wallet balance of the price currency with the price. For example,
            // a balance of 80 against a price of 100 gives false, so the dialog shows the
            // not-enough text.
            var isEnoughCurrency = _playerManager.Wallet.Get(currency) >= priceEntry.Amount;

            _purchaseConfirmationScreen.SetIsEnoughCurrency(isEnoughCurrency);
            _purchaseConfirmationScreen.SetNotEnoughCurrencyText(_localizationManager.GetNotEnoughCurrencyText(currency));

            // These listeners are removed by ClosePurchaseConfirmationScreen, or by the
            // Unsubscribe call in CustomExit.
            _subscribeAggregator.ListenEvent(_purchaseConfirmationScreen.OnCancelClicked, OnCancelTokenPurchase);
            _subscribeAggregator.ListenEvent(_purchaseConfirmationScreen.OnPurchaseClicked, OnConfirmTokenPurchase);
            _subscribeAggregator.ListenEvent(_purchaseConfirmationScreen.OnGetCurrencyClicked, OnGetCurrencyClicked);
        }

        private void ClosePurchaseConfirmationScreen()
        {
            // The null check lets the close run when no dialog is open, which CustomExit relies on
            // because it always calls this method.
            if (_purchaseConfirmationScreen != null)
            {
                _subscribeAggregator.UnsubscribeEvent(_purchaseConfirmationScreen.OnCancelClicked, OnCancelTokenPurchase);
                _subscribeAggregator.UnsubscribeEvent(_purchaseConfirmationScreen.OnPurchaseClicked, OnConfirmTokenPurchase);
                _subscribeAggregator.UnsubscribeEvent(_purchaseConfirmationScreen.OnGetCurrencyClicked, OnGetCurrencyClicked);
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
            // The purchase time is taken when the player confirms and is sent with the command.
            var now = _dateTimeProvider.Now;
            _processAggregator.RegisterIEnumerateProcessor(BuyToken(_selectedToken, now));
        }

        private void OnConfirmTokenPurchase(object sender, GameEventArgs args)
        {
            // The dialog closes before the command is queued, so its buttons cannot fire again
            // while the command runs.
            ClosePurchaseConfirmationScreen();
            SendPurchaseCommand();
        }

        private void CreateUnlockNextDayPurchaseConfirmationScreen()
        {
            var upgradeTokensShop = _playerManager.PlayerState.UpgradeTokensShop;
            // The unlock price depends on the active category. Either price may be unset, hence
            // the Maybe.
            var price = _isCharacterTokens
                ? upgradeTokensShop.Schedule.CharacterUnlockNextDayPrice
                : upgradeTokensShop.Schedule.WeaponUnlockNextDayPrice;

            // With no price set, the method logs an error and opens no dialog, so the click has no
            // visible effect.
            if (!price.TryGet(out var actualPrice))
            {
                Log.Error("Price for next day unlock not set. Aborting");
                return;
            }

            _unlockNextDayDialog = _guiManager.CreateDialog<GuiControllerBuyAuxiliaryItemDialog, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.BuyAuxiliaryItemDialog,
                ShowDialogOptions.DefaultDialogOption,
                "commonUiResourceContext");

            // canPurchase tells the dialog whether to offer the purchase or the way to get
            // currency.
            var canPurchase = _playerManager.Wallet.CanWithdraw(actualPrice);
            _unlockNextDayDialog.Sync(canPurchase, actualPrice, "next_day_unlock", "next_day_unlock_message");

            SubscribeAggregator.ListenEvent(_unlockNextDayDialog.OnClickCancel, OnCancelUnlockNextDayPurchase);
            SubscribeAggregator.ListenEvent(_unlockNextDayDialog.OnClickPurchase, OnConfirmUnlockNextDayPurchase);
            SubscribeAggregator.ListenEvent(_unlockNextDayDialog.OnClickGetCurrency, OnGetCurrencyClicked);
        }

        private void CloseUnlockNextDayPurchaseConfirmationScreen()
        {
            if (_unlockNextDayDialog != null)
            {
                SubscribeAggregator.UnsubscribeEvent(_unlockNextDayDialog.OnClickCancel, OnCancelUnlockNextDayPurchase);
                SubscribeAggregator.UnsubscribeEvent(_unlockNextDayDialog.OnClickPurchase, OnConfirmUnlockNextDayPurchase);
                SubscribeAggregator.UnsubscribeEvent(_unlockNextDayDialog.OnClickGetCurrency, OnGetCurrencyClicked);
                _unlockNextDayDialog.Close();
            }

            _unlockNextDayDialog = null;
        }

        private void OnCancelUnlockNextDayPurchase(object sender, GameEventArgs args)
        {
            CloseUnlockNextDayPurchaseConfirmationScreen();
        }

        private void OnConfirmUnlockNextDayPurchase(object sender, GameEventArgs args)
        {
            CloseUnlockNextDayPurchaseConfirmationScreen();
            _processAggregator.RegisterIEnumerateProcessor(UnlockNextDay());
        }

        private void OnGetCurrencyClicked(object sender, GameEventArgs args)
        {
            // Both confirmation dialogs call this handler, but only the unlock dialog is closed
            // here. CustomExit closes both dialogs.
            CloseUnlockNextDayPurchaseConfirmationScreen();
            ChangeState<CurrencyShopState>();
        }

        private void HandleClickTodayToken(object sender, GameEventSimpleArg<string> args)
        {
            // The event value is the token identifier string. It is kept in _selectedToken because
            // SendPurchaseCommand reads it after the dialog is confirmed.
            _selectedToken = Currency.ValueOf(args.Value);
            CreateTokenPurchaseConfirmationScreen(_selectedToken);
        }

        private void HandleClickNextDayToken(object sender, GameEventSimpleArg<string> args)
        {
            // The next day's tokens use the same dialog and purchase path as today's.
            _selectedToken = Currency.ValueOf(args.Value);
            CreateTokenPurchaseConfirmationScreen(_selectedToken);
        }

        private void HandleClickNextDayUnlock(object sender, GameEventArgs args)
        {
            CreateUnlockNextDayPurchaseConfirmationScreen();
        }

        private void HandleClickBack(object sender, GameEventArgs args)
        {
            ChangeState<ShopHubScreenState>();
        }

        private void HandleClickCharacterTokens(object sender, GameEventArgs args)
        {
            // Clicking the tab that is already active returns early, which skips a redundant Sync
            // and timer restart.
            if (_isCharacterTokens)
            {
                return;
            }

            _isCharacterTokens = true;
            Sync();
        }

        private void HandleClickWeaponTokens(object sender, GameEventArgs args)
        {
            if (!_isCharacterTokens)
            {
                return;
            }

            _isCharacterTokens = false;
            Sync();
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            
            // The dialogs are closed while their listeners are still registered, so the explicit
            // unsubscribes in the close methods run before the bulk Unsubscribe.
            CloseUnlockNextDayPurchaseConfirmationScreen();
            ClosePurchaseConfirmationScreen();

            _subscribeAggregator.Unsubscribe();

            // This relies on the timer that Sync started during CustomEnter.
            _nextDayUnlockProcessor.Stop();
            _nextDayUnlockProcessor = null;

            _currenciesView.Close();

            UnloadAllAssets();

            _screen?.Close();
            _screen = null;

            // The category is cleared so the next entry uses only data passed for that entry.
            _selectedCategory = Maybe<UpgradeTokenCategory>.None;
        }

        private void OnAddCurrenciesClicked(object sender, GameEventArgs args)
        {
            ChangeState<CurrencyShopState>();
        }

        /// <summary>
        /// Buys exactly one unit of the token per confirmation. If another command is still
        /// running, it exits without sending anything.
        /// </summary>
        private IEnumerator BuyToken(Currency token, DateTime purchaseDate)
        {
            if (_currentTask != null)
            {
                yield break;
            }

            Ensure.NotNull(token, "token is null");
            var command = BuyUpgradeTokensCommandV1.Create(purchaseDate, token, 1);
            // The current task stays set until the command completes, and the guard in BuyToken
            // and UnlockNextDay reads it.
            _currentTask = _playerManager.ExecuteCommand(command, false, false);
            yield return _currentTask.WaitWithCoroutine();
            // Clearing the task after the wait allows the next command. The sound and Sync follow,
            // and Sync returns early if the state has already exited.
            _currentTask = null;
            _selectedToken = null;

            _soundService.SendUISoundEvent(UISoundEventTypes.CurrencyReceived);

            Sync();
        }

        private IEnumerator UnlockNextDay()
        {
            if (_currentTask != null)
            {
                yield break;
            }

            // The category is read when the coroutine starts, so switching tabs during the wait
            // does not change which category is unlocked.
            var timestamp = _dateTimeProvider.Now;
            var selectedCategory = GetSelectedCategory();
            var command = UpgradeShopUnlockNextDayCommand.Create(timestamp, selectedCategory);
            
            _currentTask = _playerManager.ExecuteCommand(command, false, false);
            yield return _currentTask.WaitWithCoroutine();
            _currentTask = null;

            Sync();
        }

        private UpgradeTokenCategory GetSelectedCategory()
        {
            return _isCharacterTokens ? UpgradeTokenCategory.Character : UpgradeTokenCategory.Weapon;
        }

        private IEnumerator StartTimer()
        {
            var currentTime = _dateTimeProvider.Now;
            // The reset is midnight at the start of the next day. For example, if Now is 21:30,
            // reset is 00:00 of the next day and the label shows 02:30.
            var reset = currentTime.AddDays(1).Date;
            // Rebuilds that midnight with DateTimeKind.Utc.
            var nextDayTokens = new DateTime(reset.Year, reset.Month, reset.Day, 0, 0, 0, DateTimeKind.Utc);

            while (true)
            {
                currentTime = _dateTimeProvider.Now;
                var time = nextDayTokens - currentTime;

                // The hh format shows only the hours part of the TimeSpan, which is enough because
                // the remaining time is always under one day.
                _screen.NextDayUnlockTime.Text.Value = time.ToString(@"hh\:mm");

                // When midnight passes, Sync redraws the shop for the new day and starts a fresh
                // countdown, and this one ends.
                if (time <= TimeSpan.Zero)
                {
                    Sync();
                    yield break;
                }

                // Yielding null waits one step of the coroutine processor before the remaining
                // time is recomputed.
                yield return null;
            }
        }

        /// <summary>
        /// A convenience overload that returns the asset. It goes through the overload below, so
        /// the holder is still tracked.
        /// </summary>
        private T LoadAsset<T>(string path, string contextName) where T : Object
        {
            LoadAsset<T>(path, contextName, out var value);
            return value;
        }

        private void LoadAsset<T>(string path, string contextName, out T value) where T : Object
        {
            var resourceHandle = _resourceContextManager.GetAsset<T>(path, contextName);
            // Holders are kept so UnloadAllAssets can release every one of them.
            _resourceHolders.Add(resourceHandle);
            value = resourceHandle.Value;
        }

        private void UnloadAllAssets()
        {
            foreach (var resourceHolder in _resourceHolders)
            {
                _resourceContextManager.ReleaseAssetHolder(resourceHolder);
            }

            // The list is emptied so a later entry does not release the same holders a second
            // time.
            _resourceHolders.Clear();
        }

        private void UpdateBackButtonHighlight()
        {
            var selectedOwningTab = _contentHighlightController.MenuTab.Value;
            // The back button is highlighted only when the highlight controller has a menu tab
            // value set.
            _screen.NavigationWidget.SetBackButtonHighlight(selectedOwningTab.HasValue);
        }

        void IStateDataReceiver<UpgradeTokenCategory>.SetStateData(UpgradeTokenCategory category)
        {
            // Called before entry, and CustomEnter turns the stored category into
            // _isCharacterTokens.
            _selectedCategory = Maybe<UpgradeTokenCategory>.Some(category);
        }
    }
}
