/*
 * Base Unity application state for an armory shop screen, generic over the type of item on its
 * shelf. On enter it loads the currency icon settings and gets the shelf from the subclass. It
 * then shows the cached shop screen and wires every UI and highlight event through one subscribe
 * aggregator. It starts on the index of a predefined item id, if any, and refreshes all
 * highlights; CustomExit undoes these steps. Each navigation change goes through ItemIndex, which
 * pushes the index to the screen and calls the subclass's SelectCurrentItem. Purchase and rent run
 * as coroutines registered with the process aggregator, and a field for each blocks a second run
 * until the first clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Shop;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;
using IPlayerManagerHighLevel = Talvitec.Jas.Client.Meta.IPlayerManagerHighLevel;
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.SceneManagement
{
    /// <summary>
    /// Subclasses supply the shelf, id-to-index lookup, item info, selection logic and the purchase
    /// and rent commands; this class owns navigation, the confirmation popup and the process
    /// bookkeeping.
    /// </summary>
    public abstract class BaseArmoryShopScreenState<TShelfItem> : BaseApplicationState
    {
        private static readonly ILog Log = LogManager.CreateLog(nameof(BaseArmoryShopScreenState<TShelfItem>));

        [Inject]
        private readonly IGuiManager _guiManager;
        [Inject]
        private readonly GuiScreensCache _screensCache;
        [Inject]
        private readonly FactionViewService _factionViewService;
        [Inject]
        private readonly ICurrenciesViewService _currenciesView;
        [Inject]
        private readonly ArmorySelectionService _selectionService;
        [Inject]
        private readonly IProcessAggregator _processAggregator;
        [Inject]
        private readonly ILockedContentManager _lockedContent;
        
        [Inject]
        protected readonly ILocalizationManager Localization;
        [Inject]
        protected readonly IPlayerManagerHighLevel PlayerManager;
        [Inject]
        protected readonly IResourceContextManager ResourceContextManager;
        [Inject]
        protected readonly IShopSceneController SceneController;
        [Inject]
        protected readonly IContentHighlightController ContentHighlight;
        [Inject]
        protected readonly IMetaTutorialEventsAggregator MetaTutorialEvents;

        /// <summary>
        /// Backing field read directly by the next/previous guards; writing it here bypasses the
        /// selection side effect of the ItemIndex setter.
        /// </summary>
        private uint _itemIndex;
        private GuiControllerPurchaseConfirmationPopUp _purchaseConfirmationScreen;
        private ICoroutineProcessor _purchaseProcess;
        private ICoroutineProcessor _rentProcess;

        private readonly SubscribeAggregator _subscribeAggregator = new();
        
        protected abstract string ScreenNameLocalizationKey { get; }
        protected Faction Faction => _factionViewService.CurrentFaction.Value;
        protected GuiControllerArmoryShop Screen { get; private set; }

        protected IResourceRequestHandle<CurrencyIconsSettings> CurrencySettings { get; private set; }
        /// <summary>
        /// Assigning an unchanged value is a no-op, so nothing is re-selected; callers that need a
        /// refresh regardless must call SelectCurrentItemInternal themselves.
        /// </summary>
        private uint ItemIndex
        {
            get => _itemIndex;
            set
            {
                if (value == _itemIndex) return;
                _itemIndex = value;
                SelectCurrentItemInternal();
            }
        }

        protected TShelfItem[] Shelf { get; private set; }
        /// <summary>
        /// Reading Item on an empty shelf throws IndexOutOfRangeException, because the index is 0
        /// and the array has no element 0.
        /// </summary>
        protected TShelfItem Item => Shelf[ItemIndex];


        protected BaseArmoryShopScreenState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            // Held for the whole time the state is active: the popup reads CurrencySettings.Value,
            // and CustomExit releases the handle.
            CurrencySettings = ResourceContextManager.GetAsset<CurrencyIconsSettings>("Settings/CurrencyIconsSettings", "lobbyResourcesContext");

            Shelf = GetShelf();
            Screen = _screensCache.Get<GuiControllerArmoryShop>(GuiMap.ArmoryShop);
            Screen.SetActive(true);
            
            // Faction tabs are offered only once faction content is unlocked for the player.
            Screen.HasFactionTabs.Value.Value = _lockedContent.IsUnlocked(LockableContent.Factions);
            
            // Every subscription goes through the aggregator so the single Unsubscribe call in
            // CustomExit removes them all together.
            _subscribeAggregator.ListenEvent<GameEventArgs>(Screen.OnNextClicked, OnNextClicked);
            _subscribeAggregator.ListenEvent<GameEventArgs>(Screen.OnPreviousClicked, OnPreviousClicked);
            _subscribeAggregator.ListenEvent<GameEventSimpleArg<Faction>>(Screen.OnChangeFaction, OnChangeFaction);
            _subscribeAggregator.ListenEvent<GameEventSimpleArg<uint>>(Screen.OnPageSelected, OnPageSelected);
            _subscribeAggregator.ListenEvent<GameEventArgs>(Screen.OnPurchaseClicked, OnPurchaseClicked);
            _subscribeAggregator.ListenEvent(Screen.OnRentClicked, OnRentClicked);
            _subscribeAggregator.ListenEvent<GenericEventArg<Vector2>>(Screen.OnModelRotated, OnModelRotated);
            _currenciesView.ShowDefaultCurrency(true, false);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_currenciesView.OnAddCurrenciesClicked, HandleAddCurrency);
            
            Screen.SetRenderTexture(SceneController.SceneReferences.Camera.targetTexture);
            Screen.SelectFaction(Faction);
            // The screen learns the item count before the first index is pushed to it below.
            Screen.InitItems((uint) Shelf.Length);
            
            // A missing predefined id gives 0, and a negative lookup result such as -1 for an id
            // not on this shelf is clamped to 0. Without the clamp, (uint)(-1) would become
            // 4294967295.
            ItemIndex = (uint)Mathf.Max(_selectionService.PredefinedItemId.Map(GetIndexOfItem).GetOrElse(0), 0);
            // Needed because the setter skips selection when the computed index equals the current
            // field value, for example 0 on a fresh entry.
            SelectCurrentItemInternal();
            UpdateFactionHighlight();
            UpdateBuyButtonHighlight();
            UpdateBackButtonHighlight();

            Screen.NavigationWidget.SetScreenName(ScreenNameLocalizationKey);
            _subscribeAggregator.ListenEvent<GameEventArgs>(Screen.NavigationWidget.OnClickBack, OnBackClick);
            
            _subscribeAggregator.ListenEvent(ContentHighlight.ArmoryBuyForItem.OnValueChanged, UpdateBuyButtonHighlight);
            _subscribeAggregator.ListenEvent(ContentHighlight.SelectedFaction.OnValueChanged, UpdateFactionHighlight);
            _subscribeAggregator.ListenEvent(ContentHighlight.MenuTab.OnValueChanged, UpdateBackButtonHighlight);

            SceneController.ActivateCamera();
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            // Closing the popup first removes its three handlers and closes its dialog before the
            // remaining subscriptions are dropped.
            ClosePurchaseConfirmationScreen();
            
            ResourceContextManager.ReleaseAssetHolder(CurrencySettings);
            
            SceneController.DisableCamera();
            // Null-conditional so exit does not throw when the screen was never assigned.
            Screen?.SetActive(false);
            Screen = null;
            
            _currenciesView.Close();
            _subscribeAggregator.Unsubscribe();
            _processAggregator.UnInit();
            // Clearing the field lets a purchase start again on the next entry, since the
            // processor was dropped by UnInit.
            _purchaseProcess = null;
        }

        protected abstract TShelfItem[] GetShelf();
        protected abstract void SelectCurrentItem();

        /// <summary>
        /// The screen index is updated before the subclass runs, so SelectCurrentItem sees the new
        /// value through Item.
        /// </summary>
        private void SelectCurrentItemInternal()
        {
            Screen.SetItemIndex(ItemIndex);
            SelectCurrentItem();
        }

        private void OnPurchaseClicked(object sender, GameEventArgs args)
        {
            CreatePurchaseConfirmationScreen();
        }
        
        private void OnPageSelected(object sender, GameEventSimpleArg<uint> args) =>
            ItemIndex = args.Value;
        
        private void OnChangeFaction(object sender, GameEventSimpleArg<Faction> args)
        {
            _factionViewService.CurrentFaction.Value = args.Value;
            HandleFactionChange();
        }

        private void OnNextClicked(object sender, GameEventArgs args)
        {
            // The int bound is -1 for an empty shelf, and the comparison is done in long, so 0 >=
            // -1 returns early. With 5 items, index 4 is the last one that advances no further.
            if (_itemIndex >= Shelf.Length - 1) return;
            ItemIndex++;
        }

        private void OnPreviousClicked(object sender, GameEventArgs args)
        {
            // Stops the unsigned index from wrapping below zero.
            if (_itemIndex == 0) return;
            ItemIndex--;
        }

        private void OnBackClick(object sender, GameEventArgs args) => ChangeState<ArmoryHubScreenState>();

        private void HandleAddCurrency(object sender, GameEventArgs args) =>
            ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton);

        protected abstract int GetIndexOfItem(string id);
        protected abstract void HandleFactionChange();
        
        /// <summary>
        /// Rotation is ignored while the purchase confirmation popup is open.
        /// </summary>
        private void OnModelRotated(object sender, GenericEventArg<Vector2> args)
        {
            if (_purchaseConfirmationScreen != null)
                return;

            SceneController.RotateModel(args.Value);
        }

        /// <summary>
        /// Immutable data from the subclass that fills the purchase confirmation popup.
        /// </summary>
        protected sealed class ItemInfo
        {
            public readonly Sprite Icon;
            public readonly string Name;
            public readonly Price Price;

            public ItemInfo(Sprite icon, string name, Price price)
            {
                Icon = icon;
                Name = name;
                Price = price;
            }
        }
        
        /// <summary>
        /// Fills the popup from GetCurrentItemInfo and compares the wallet balance of the price
        /// currency with the amount. For example, a balance of 100 against a price of 150 marks the
        /// currency as insufficient and shows the localized shortage text.
        /// </summary>
        private void CreatePurchaseConfirmationScreen()
        {
            _purchaseConfirmationScreen = _guiManager.CreateDialog<GuiControllerPurchaseConfirmationPopUp, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.ItemPurchaseConfirmationPopUp, ShowDialogOptions.DefaultDialogOption, "commonUiResourceContext");
            var itemInfo = GetCurrentItemInfo();
            var currency = itemInfo.Price.Currency;
            var currencyDescription = CurrencySettings.Value.GetDescription(currency);
            _purchaseConfirmationScreen.SetItem(itemInfo.Name, 
                itemInfo.Icon, 
                itemInfo.Price.Amount, 
                currencyDescription);
            _purchaseConfirmationScreen.SetBuyButtonKey("common_purchase");
            var isEnoughCurrency = PlayerManager.Wallet.Get(currency) >= itemInfo.Price.Amount;
            _purchaseConfirmationScreen.SetIsEnoughCurrency(isEnoughCurrency);
            _purchaseConfirmationScreen.SetNotEnoughCurrencyText(Localization.GetNotEnoughCurrencyText(currency));
            _subscribeAggregator.ListenEvent(_purchaseConfirmationScreen.OnCancelClicked, OnCancelPurchase);
            _subscribeAggregator.ListenEvent(_purchaseConfirmationScreen.OnPurchaseClicked, OnConfirmPurchase);
            _subscribeAggregator.ListenEvent(_purchaseConfirmationScreen.OnGetCurrencyClicked, OnGetCurrencyClicked);
            // The buy button highlight is switched off while the popup is shown.
            Screen.SetHighlightForBuyButton(false);
        }

        protected abstract ItemInfo GetCurrentItemInfo();
        
        /// <summary>
        /// Handlers are detached from the aggregator before closing, and the field is cleared
        /// whether or not a popup existed, so calling this twice is harmless.
        /// </summary>
        private void ClosePurchaseConfirmationScreen()
        {
            if (_purchaseConfirmationScreen != null)
            {
                _subscribeAggregator.UnsubscribeEvent(_purchaseConfirmationScreen.OnCancelClicked, OnCancelPurchase);
                _subscribeAggregator.UnsubscribeEvent(_purchaseConfirmationScreen.OnPurchaseClicked, OnConfirmPurchase);
                _subscribeAggregator.UnsubscribeEvent(_purchaseConfirmationScreen.OnGetCurrencyClicked, OnGetCurrencyClicked);
                _purchaseConfirmationScreen.Close();
            }
            _purchaseConfirmationScreen = null;
        }

        /// <summary>
        /// Re-running selection lets the subclass restore the shop view for the current item after
        /// the popup is dismissed.
        /// </summary>
        private void OnCancelPurchase(object sender, GameEventArgs args)
        {
            ClosePurchaseConfirmationScreen();
            SelectCurrentItem();
        }
        
        /// <summary>
        /// Only one purchase coroutine may exist at a time; a second confirmation is logged as an
        /// error and dropped.
        /// </summary>
        private void OnConfirmPurchase(object sender, GameEventArgs args)
        {
            if (_purchaseProcess != null)
            {
                Log.Error($"Can't start purchase process. Process already exists. Aborting");
                return;
            }

            _purchaseProcess = _processAggregator.RegisterIEnumerateProcessor(PurchaseProcess());
        }

        /// <summary>
        /// Order matters: the popup closes before the command is awaited, selection re-runs after
        /// the command's task completes so the view reflects the result, and finally the processor
        /// unregisters itself and frees the slot for the next purchase.
        /// </summary>
        private IEnumerator PurchaseProcess() 
        {
            ClosePurchaseConfirmationScreen();
            yield return TasksUtils.WaitWithCoroutine(SendPurchaseCommand());
            SelectCurrentItem();
            
            _processAggregator.UnregisterIEnumerateProcessor(_purchaseProcess);
            _purchaseProcess = null;
        }
        
        protected abstract Task SendPurchaseCommand();
        
        private void OnGetCurrencyClicked(object sender, GameEventArgs args) =>
            ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton);
        
        /// <summary>
        /// A second rent click while a rent process exists is ignored silently.
        /// </summary>
        private void OnRentClicked()
        {
            if (_rentProcess != null) return;
            
            _rentProcess = _processAggregator.RegisterIEnumerateProcessor(RentProcess());
        }

        /// <summary>
        /// Without an active rent the player is sent to the subscriptions shop instead of sending a
        /// command. Otherwise the flow matches PurchaseProcess: await the command, re-select, then
        /// unregister and clear the field.
        /// </summary>
        private IEnumerator RentProcess()
        {
            if (!PlayerManager.HasRent(out _))
            {
                ChangeState<SubscriptionsShopState, ShopOpenerInfo>(ShopOpenerInfo.Armory);
                yield break;
            }
            
            yield return TasksUtils.WaitWithCoroutine(SendRentCommand());
            SelectCurrentItem();
            
            _processAggregator.UnregisterIEnumerateProcessor(_rentProcess);
            _rentProcess = null;
        }
        
        protected abstract Task SendRentCommand();

        /// <summary>
        /// Walks the requirements in order and returns on the first locked account-level or
        /// faction-level requirement with its localized instruction. Unlocked level requirements
        /// and every price requirement are skipped, and any other requirement type throws. An empty
        /// sequence, or one with nothing locked, gives (false, empty string).
        /// </summary>
        protected (bool isLocked, string lockedMessage) GetLockedStatus(IEnumerable<IRequirement> requirements)
        {
            var player = PlayerManager.PlayerState;
            var accountProgression = player.AccountProgression;
            foreach (var requirement in requirements)
            {
                switch (requirement)
                {
                    case AccountLevelRequirement accountLevelRequirement when accountLevelRequirement.IsLocked(accountProgression):
                        return (true, Localization.GetTranslate("armory_shop_unlock_instruction_account_level"));
                    case FactionLevelRequirement factionLevelRequirement when factionLevelRequirement.IsLocked(accountProgression):
                        // The faction's localized name is inserted into the faction-level
                        // instruction text.
                        var faction = Localization.GetFactionName(factionLevelRequirement.Faction);
                        return (true, Localization.GetTranslate("armory_shop_unlock_instruction_faction_level", faction));
                    case AccountLevelRequirement _:
                    case FactionLevelRequirement _:
                    case PriceRequirement _:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(requirement), $"Not supported requirement type: {requirement.GetType().Name}");
                }
            }

            return (false, string.Empty);
        }
        
        private void UpdateFactionHighlight()
        {
            Screen.HighlightFaction(ContentHighlight.SelectedFaction.Value);
        }
        
        private void UpdateBackButtonHighlight()
        {
            // Сначала проверяем вкладку меню.
            var menuTab = ContentHighlight.MenuTab.Value;
            // A tab counts as acceptable when no tab is highlighted or the highlighted tab is
            // Armory.
            var isGoodMenuTab = !menuTab.HasValue || menuTab.Is(LobbyMenuTab.Armory);

            var idMaybe = ContentHighlight.ArmoryBuyForItem.Value;
            var idIndex = idMaybe.Map(GetIndexOfItem);
            // Acceptable when no item id is highlighted or the id maps to a non-negative index on
            // this shelf; an id not on the shelf, with index -1, fails.
            var hasIdMaybe = !idIndex.HasValue || (idIndex.TryGet(out var idIndexValue) && idIndexValue >= 0);

            // The back button is highlighted when the highlight points elsewhere. For example, a
            // Shop tab highlight gives true, while tab Armory with the item at index 2 gives
            // false.
            Screen.NavigationWidget.SetBackButtonHighlight(!isGoodMenuTab || !hasIdMaybe);
        }

        private void UpdateBuyButtonHighlight()
        {
            // выключаем подсветку
            Screen.SetHighlightForBuyButton(false);
            if (ContentHighlight.ArmoryBuyForItem.Value.HasValue)
            {
                // Re-selecting lets the subclass decide whether the current item is the
                // highlighted one and re-enable the buy highlight that was just cleared.
                SelectCurrentItem();
            }
        }
    }
}
