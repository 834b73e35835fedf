/*
 * Runs the loot box shop screen as an application state. CustomEnter loads settings, builds the
 * screen from the player's shop slots and wires the button events; CustomExit closes every dialog
 * this state may have opened and drops its subscriptions and processes. A buy click starts a
 * coroutine that either opens a not-enough-currency pop-up or sends the buy command, then queues
 * reward screens and switches to this same state type once they finish. A second coroutine waits
 * for the earliest daily-limit reset among the slots, fetches the player again and switches to
 * this state as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LootBoxes;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Shared.Extensions;
using UnityEngine;
using Zenject;
using PlayerLootBoxShop = Talvitec.Jas.Meta.Model.Shops.LootBox.PlayerLootBoxShop;
using static Talvitec.Jas.Client.SceneManagement.ApplicationContext;

namespace Talvitec.Jas.Client.SceneManagement.States
{
    public sealed class LootBoxesShopState : BaseShopState
    {
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly SubscribeAggregator _subscribeAggregator;
        /// <summary>
        /// Holds only the listeners of the not-enough-currency pop-up, apart from the screen
        /// listeners in _subscribeAggregator; it is unsubscribed in CustomExit.
        /// </summary>
        [Inject] private readonly SubscribeAggregator _dialogSubscribeAggregator;
        [Inject] private readonly ICurrenciesViewService _currenciesView;
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly IRewardScreensQueue _rewardScreensQueue;
        [Inject] private readonly ILocalizationManager _localization;
        [Inject] private readonly IResourcesAggregator _resourcesAggregator;
        [Inject] private readonly IDateTimeProvider _dateTimeProvider;
        
        private GuiControllerLootBoxesShopScreen _screen;
        private GuiControllerLootBoxInfoDialog _infoDialog;
        /// <summary>
        /// Non-null while a purchase coroutine is running; HandleLootBoxPurchase checks it to
        /// ignore further buy clicks until PurchaseLootBoxProcess clears it.
        /// </summary>
        private ICoroutineProcessor _lootBoxPurchaseCommand;
        private RaritySettings _raritySettings;
        private GuiControllerPurchaseConfirmationPopUp _notEnoughCurrencyDialog;
        private CurrencyIconsSettings _currencySettings;
        /// <summary>
        /// Loaded in CustomEnter and used only to fetch the loot box icon for the
        /// not-enough-currency pop-up.
        /// </summary>
        private IProgressionViewDescription _progressionViewDescription;

        /// <summary>
        /// Read through PlayerState on every access instead of being cached, so reads after the buy
        /// command see whatever state the player manager holds by then.
        /// </summary>
        private PlayerLootBoxShop Shop => _playerManager.PlayerState.LootBoxShop;

        public LootBoxesShopState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient)
            : base(blackboard, analyticsClient) { }

        protected override string ShopName => "loot_boxes_shop";

        protected override void CustomEnter()
        {
            base.CustomEnter();
            
            // Rarity colours feed the info dialog title and currency descriptions feed the pop-up;
            // both load from the lobby resource context, while the screen loads from the common UI
            // context.
            _raritySettings = _resourcesAggregator.GetAsset<RaritySettings>("Settings/RaritySettings", lobbyResourcesContext).Value;
            _currencySettings = _resourcesAggregator.GetAsset<CurrencyIconsSettings>("Settings/CurrencyIconsSettings", lobbyResourcesContext).Value;
            _screen = _guiManager.CreateDialog<GuiControllerLootBoxesShopScreen, GuiComponentedView, ModelsComponentContainer>(GuiMap.LootBoxesShop,
                ShowDialogOptions.DefaultScreenOption, ApplicationContext.commonUiResourceContext); 
            _progressionViewDescription = _resourcesAggregator.GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config", lobbyResourcesContext).Value;
            _screen.FillLootBoxes(Shop.Slots);
            // Back returns to the shop hub; buy and info clicks carry the clicked slot as the
            // event value.
            _subscribeAggregator.ListenEvent<GameEventArgs>(_screen.OnBackClick, ChangeState<ShopHubScreenState>);
            _subscribeAggregator.ListenEvent<GameEventSimpleArg<PlayerLootBoxShopSlot>>(_screen.OnBuyLootBoxClick, HandleLootBoxPurchase);
            _subscribeAggregator.ListenEvent<GameEventSimpleArg<PlayerLootBoxShopSlot>>(_screen.OnLootBoxInfoClick, HandleLootBoxInfoClick);
            _currenciesView.ShowDefaultCurrency(true, false);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_currenciesView.OnAddCurrenciesClicked,
                () => ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton));
            // Registered last, after the screen is filled, so it scans the same Shop.Slots that
            // were just shown.
            _processAggregator.RegisterIEnumerateProcessor(RefreshScreenWhenContainerUpdatedProcess());
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            // Teardown closes the pop-ups first, then the currency bar and the screen, then the
            // processes and finally the screen listeners. CloseInfoDialog ignores its arguments,
            // so passing this and null is enough.
            CloseNotEnoughCurrencyDialog();
            _dialogSubscribeAggregator.Unsubscribe();
            _currenciesView.Close();
            CloseInfoDialog(this, null);
            if (_screen != null)
            {
                _screen.Close();
                _screen = null;
            }
            // Undoes the process registrations made by this state, including the refresh timer.
            _processAggregator.UnInit();
            _subscribeAggregator.Unsubscribe();
        }
        
        private void HandleLootBoxPurchase(object sender, GameEventSimpleArg<PlayerLootBoxShopSlot> args)
        {
            // Allows one purchase at a time and none while the not-enough-currency pop-up is open,
            // so a double tap on buy is dropped here.
            if (_lootBoxPurchaseCommand != null) return;
            if (_notEnoughCurrencyDialog != null) return;
            _lootBoxPurchaseCommand = _processAggregator.RegisterIEnumerateProcessor(PurchaseLootBoxProcess(args.Value));
            // A purchase refused for short currency ends inside the call above, before it is stored.
            if (_lootBoxPurchaseCommand.IsCompleted) _lootBoxPurchaseCommand = null;
        }
        
        /// <summary>
        /// The price is optional: a slot with no price skips the wallet check and goes straight to
        /// the buy command. Example: a price of 100 against a balance of 60 fails CanWithdraw and
        /// opens the pop-up instead.
        /// </summary>
        private IEnumerator PurchaseLootBoxProcess(PlayerLootBoxShopSlot slot)
        {
            if (slot.Price.TryGet(out var price) && !_playerManager.Wallet.CanWithdraw(price))
            {
                CreateNotEnoughCurrencyDialog(slot, price);
                _lootBoxPurchaseCommand = null;
                yield break;
            }

            // The coroutine waits on the command task, and the granted rewards are read only after
            // it completes, so they come from the state after this purchase.
            Task<JasPlayer> playerTask = _playerManager.ExecuteCommand(BuyLootBoxShopSlotCommand.Create(slot));
            yield return playerTask.WaitWithCoroutine();
            
            IEnumerable<IRewardThing> lastGrantedRewards = Shop.GetLastGrantedRewards(slot.Id);
            _rewardScreensQueue.ShowRewards(slot.Description.Reward, lastGrantedRewards);
            // When the reward queue reports that all screens were shown, OnRewardsShowFinished
            // switches to this state again.
            _subscribeAggregator.ListenEvent<GameEventArgs>(_rewardScreensQueue.OnAllScreensShowed, OnRewardsShowFinished);

            // Cleared only after the rewards are queued, which lets HandleLootBoxPurchase accept
            // the next buy click.
            _lootBoxPurchaseCommand = null;
        }

        private void CreateNotEnoughCurrencyDialog(PlayerLootBoxShopSlot slot, Price price)
        {
            // This guard keeps a second pop-up from stacking if this method is reached twice.
            if (_notEnoughCurrencyDialog != null) return;
            _notEnoughCurrencyDialog = _guiManager.CreateDialog<GuiControllerPurchaseConfirmationPopUp, GuiComponentedView, ModelsComponentContainer>(GuiMap.ItemPurchaseConfirmationPopUp,
                ShowDialogOptions.DefaultDialogOption, ApplicationContext.commonUiResourceContext);
            
            Talvitec.Meta.Engine.Core.Engine.Model.Currency currency = price.Currency;
            CurrencyIconsSettings.CurrencyDescription currencyDescription = _currencySettings.GetDescription(currency);
            // The icon comes from the "image" view parameter of the slot's reward container,
            // looked up in the progression view description loaded in CustomEnter.
            Sprite lootBoxIcon = _progressionViewDescription.GetViewDescriptionParamForContainer<ViewImageComponent>("image", slot.Description.Reward).Image;
            _notEnoughCurrencyDialog.SetItem(_localization.GetLootBoxName(slot), lootBoxIcon, price.Amount, currencyDescription);
            _notEnoughCurrencyDialog.SetBuyButtonKey("common_purchase");
            // A purchase confirmation pop-up is reused in its not-enough state, with the shortfall
            // text for this currency.
            _notEnoughCurrencyDialog.SetIsEnoughCurrency(false);
            _notEnoughCurrencyDialog.SetNotEnoughCurrencyText(_localization.GetNotEnoughCurrencyText(currency));
            
            // Cancel and purchase both only close the pop-up; get-currency leaves for the currency
            // shop, tagged as opened from this pop-up.
            _dialogSubscribeAggregator.ListenEvent<GameEventArgs>(_notEnoughCurrencyDialog.OnCancelClicked, CloseNotEnoughCurrencyDialog);
            _dialogSubscribeAggregator.ListenEvent<GameEventArgs>(_notEnoughCurrencyDialog.OnPurchaseClicked, CloseNotEnoughCurrencyDialog);
            _dialogSubscribeAggregator.ListenEvent<GameEventArgs>(_notEnoughCurrencyDialog.OnGetCurrencyClicked, () => ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.PurchaseConfirmationPopUp));
        }

        private void CloseNotEnoughCurrencyDialog()
        {
            // Does nothing when no pop-up is open, which lets CustomExit call it unconditionally.
            if (_notEnoughCurrencyDialog == null) return;
            _notEnoughCurrencyDialog.Close();
            _notEnoughCurrencyDialog = null;
        }

        private void OnRewardsShowFinished(object sender, GameEventArgs args)
        {
            // Requests this same state type; its CustomEnter fills the screen again from
            // Shop.Slots.
            ChangeState<LootBoxesShopState>();
        }

        private void HandleLootBoxInfoClick(object sender, GameEventSimpleArg<PlayerLootBoxShopSlot> args)
        {
            // Only one info dialog is open at a time; further info clicks are ignored until it is
            // closed.
            if (_infoDialog != null) return;
            PlayerLootBoxShopSlot slot = args.Value;
            _infoDialog = _guiManager.CreateDialog<GuiControllerLootBoxInfoDialog, GuiComponentedView, ModelsComponentContainer>(GuiMap.LootBoxInfoDialog, 
                ShowDialogOptions.DefaultScreenOption, ApplicationContext.commonUiResourceContext);
            // The localized title template receives the loot box name, and the title colour comes
            // from the slot's rarity.
            string titleText = _localization.GetTranslate("loot_box_info_dialog_title", _localization.GetLootBoxName(slot));
            _infoDialog.SetTitle(titleText, _raritySettings.GetRarityColor(slot.Rarity));

            // The drop chances are calculated from the slot's reward container each time the
            // dialog opens.
            IReadOnlyList<RewardsContainer.Chances> chancesList = slot.Description.Reward.CalculateChances();

            _infoDialog.FillInfoEntries(chancesList);
            // CloseInfoDialog removes this listener again, so reopening the dialog does not leave
            // two close handlers on the aggregator.
            _subscribeAggregator.ListenEvent<GameEventArgs>(_infoDialog.CloseClick, CloseInfoDialog);
        }

        private void CloseInfoDialog(object sender, GameEventArgs args)
        {
            if (_infoDialog == null) return;
            _subscribeAggregator.UnsubscribeEvent<GameEventArgs>(_infoDialog.CloseClick, CloseInfoDialog);
            _infoDialog.Close();
            _infoDialog = null;
        }
        
        /// <summary>
        /// Finds the earliest daily-limit reset among the slots that have a limit at the current
        /// time and skips the others. Example: resets due in 30 and 120 seconds give a wait of 30
        /// seconds.
        /// </summary>
        private IEnumerator RefreshScreenWhenContainerUpdatedProcess()
        {
            DateTime nextApproveDateTime = DateTime.MaxValue;
            foreach (KeyValuePair<string, PlayerLootBoxShopSlot> slotPair in Shop.Slots)
            {
                if (!slotPair.Value.HasDailyLimit(_dateTimeProvider.Now, out DailyLimitState dailyLimitState)) continue;
                nextApproveDateTime = nextApproveDateTime.Min(dailyLimitState.NextResetAt);
            }

            // If no slot has a daily limit there is nothing to wait for, and the coroutine ends at
            // once.
            if (nextApproveDateTime == DateTime.MaxValue) yield break;

            double seconds = (nextApproveDateTime - _dateTimeProvider.Now).TotalSeconds;
            yield return new CoroutineSystemWaitForSeconds(seconds);
            // The player is fetched again before the state switch, so the next CustomEnter reads
            // the state after the reset.
            yield return _playerManager.Get(true).WaitWithCoroutine();

            ChangeState<LootBoxesShopState>();
        }
    }
}
