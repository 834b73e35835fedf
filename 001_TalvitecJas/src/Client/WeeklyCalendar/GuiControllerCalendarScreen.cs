/*
 * Drives the weekly calendar screen. CustomInit binds buttons, tabs and view-model fields by
 * string key, SetCalendar registers a tab and a calendar per id, and SelectCalendar updates tab
 * flags, subscription text, the disclaimer and the per-day reward cards. Button and tab clicks are
 * re-raised as public events for an outside controller. SetCalendar must run for an id before
 * SelectCalendar uses it. SetRemainingTime must run before selection, since the reward cards copy
 * the remaining time and next-reward flag when they are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Progression;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Jas.Shared.Extensions.ReadOnly;
using UnityEngine;
using Zenject;
using static Talvitec.Jas.Client.Core.Components.ModelsComponentContainerExtensions;
using static Talvitec.Jas.Shared.Extensions.ReadOnly.ReadOnlyCollectionsExtensions;

namespace Talvitec.Jas.Client.WeeklyCalendar
{
    public sealed class GuiControllerCalendarScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnBackClick { get; } = new();
        public GameEvent<GameEventArgs> OnClaimClick { get; } = new();
        public GameEvent<GameEventArgs> OnMoreRewardsClick { get; } = new();
        public GameEvent<GameEventSimpleArg<string>> OnTabClick { get; } = new();
        
        /// <summary>
        /// Comes from the tabs controller, so it reflects the last tab selected through SelectTab.
        /// </summary>
        public string CurrentCalendarId => _tabsController.SelectedTabId;

        public ModelComponentBool HasMoreThanOneReward { get; private set; }
        public ModelComponentBool HasReward { get; private set; }
        public ModelComponentBool IsCurrentCalendarLocked { get; private set; }
        public ModelComponentBool CanBuyBetterCalendar { get; private set; }
        public ModelComponentBool HasPrimePlus { get; private set; }
        
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly RewardThingCountResolver _countResolver;
        private ModelComponentBool _hasAvailableRewards;
        private ModelComponentDictionaryComponentsContainer _rewardsContainer;
        /// <summary>
        /// Calendars are keyed by tab id; SelectCalendar and FillRewards index this directly, so an
        /// unknown id throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, PlayerWeeklyCalendar> _calendars = new ();
        /// <summary>
        /// Holds one is_&lt;id&gt; view-model flag per tab, set by SelectCalendar so that only the
        /// selected tab's flag is true.
        /// </summary>
        private readonly Dictionary<string, ModelComponentBool> _tabsStates = new();
        private IProgressionViewDescription _progressionViewDescription;
        /// <summary>
        /// Copied into every reward card's timer when rewards are filled, so later SetRemainingTime
        /// calls reach the cards only on the next SelectCalendar.
        /// </summary>
        private TimeSpan _remainingTime;
        private bool _isNextRewardToday;
        private RaritySettings _raritySettings;
        private GUIControllerTabsContainer _tabsController;
        private ModelComponentText _requiredSubscriptionName;
        private ModelComponentText _calendarDisclaimer;

        protected override void CustomInit()
        {
            base.CustomInit();
            // Buttons are registered on an inner container over the same ViewModel, and Redispatch
            // forwards each OnClick to the matching public event.
            var mainGuiContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            var backButton = mainGuiContainer.RegistryComponent("backButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(backButton.OnClick, OnBackClick);
            
            var claimButton = mainGuiContainer.RegistryComponent("claimButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(claimButton.OnClick, OnClaimClick);
            
            var moreRewardsButton = mainGuiContainer.RegistryComponent("moreRewardsButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(moreRewardsButton.OnClick, OnMoreRewardsClick);
            
            // The tabs controller wraps the "tabs" model entry; its tab clicks go to
            // HandleTabClick, which selects that calendar.
            var tabsContainer = ViewModel.Registry<ComponentModelTabsContainer>("tabs");
            _tabsController = CreateInnerController<GUIControllerTabsContainer, GUIModelTabsContainer>(
                new GUIModelTabsContainer(tabsContainer)
            );
            SubscribeAggregator.ListenEvent(_tabsController.OnTabClick, HandleTabClick);
            
            _hasAvailableRewards = ViewModel.Bool("hasAvailableRewards");
            HasPrimePlus = ViewModel.Bool("hasPrimePlus");
            _rewardsContainer = ViewModel.Container("rewardsContainer");
            _requiredSubscriptionName = ViewModel.Text("requiredSubscriptionName");
            _calendarDisclaimer = ViewModel.Text("calendarDisclaimer");
            // Both assets come from the lobby resources context and are used later by InitReward
            // for reward images, names and loot box colors.
            _progressionViewDescription = _resourcesAggregator.GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config", "lobbyResourcesContext").Value;
            _raritySettings = _resourcesAggregator.GetAsset<RaritySettings>("Settings/RaritySettings", "lobbyResourcesContext").Value;
            HasMoreThanOneReward = ViewModel.Bool("hasMoreThanOneReward");
            HasReward = ViewModel.Bool("hasReward");
            IsCurrentCalendarLocked = ViewModel.Bool("isCurrentCalendarLocked");
            CanBuyBetterCalendar =  ViewModel.Bool("canBuyBetterCalendar");
        }

        private void HandleTabClick(object _, TabEventArgs args)
        {
            var id = args.Model.ID.Value;
            SelectCalendar(id);
        }

        /// <summary>
        /// Adds the tab the first time an id is seen and otherwise only replaces the stored
        /// calendar; the shown rewards are not refreshed until SelectCalendar.
        /// </summary>
        public void SetCalendar(string id, PlayerWeeklyCalendar calendar)
        {
            TryAddTab(id);
            _calendars[id] = calendar;
        }

        private void TryAddTab(string id)
        {
            if (_tabsController.ExistTab(id))
            {
                return;
            }

            // A new tab gets an attention marker keyed by the id and its own is_<id> flag; an
            // existing tab keeps both.
            var tab = _tabsController.AddTab<GuiControllerDefaultTab, GUIModelTab>(id);
            tab.ComponentContainer.ViewModel.AttentionMarker(id);
            _tabsStates[id] = ViewModel.Bool("is_" + id);
        }

        public void SelectCalendar(string id)
        {
            // With tabs a and b, for example, selecting b sets is_a false and is_b true.
            foreach (var (key, value) in _tabsStates)
            {
                value.Value.Value = key == id;
            }

            // OnTabClick is raised for programmatic selection too, not only for user clicks routed
            // through HandleTabClick.
            OnTabClick.Dispatch(this, id);
            
            _tabsController.SelectTab(id);
            var calendar = _calendars[id];
            
            //subscription required
            var tier = calendar.Description.SubscriptionTier;
            // Only a calendar that names a subscription tier sets the required subscription text
            // and can enable the continuous-offer disclaimer. First throws if the player config
            // lists no subscription with that tier. When the calendar has no tier, the
            // subscription name text keeps its previous value.
            bool hasOfferInLastDays = false;
            if (tier.TryGet(out var requiredTier))
            {
                var subscription = _playerManager.PlayerState.Config.Value.Subscriptions.Entries
                    .First(subscription => subscription.Tier == requiredTier);
                _requiredSubscriptionName.Text.Value = localization.GetSubscriptionName(subscription);
                hasOfferInLastDays = subscription.Bonuses.HasContinuousWeeklyCalendar();
            }

            // The disclaimer picks one of two translation keys, then is cleared when no
            // subscription offer applies and the calendar is not unlocked for the player.
            FillRewards(id);
            _calendarDisclaimer.Text.Value = localization.GetTranslate(hasOfferInLastDays || _playerManager.HasContinuousRewards() ? "weekly_calendar_disclaimer" : "weekly_calendar_disclaimer2");
            if (!hasOfferInLastDays && !_playerManager.IsCalendarUnlocked(calendar))
            {
                _calendarDisclaimer.Text.Value = string.Empty;
            }
        }

        public void SetHasAvailableRewards(bool hasAvailableRewards)
        {
            _hasAvailableRewards.Value.Value = hasAvailableRewards;
        }

        public void SetRemainingTime(TimeSpan timeSpan, bool isNextRewardToday)
        {
            _remainingTime = timeSpan;
            _isNextRewardToday = isNextRewardToday;
        }

        private void FillRewards(string calendarId)
        {
            var calendar = _calendars[calendarId];
            // Fills one card per description entry, keyed by the entry index as a string, and
            // initializes each card with InitReward against the same calendar.
            _rewardsContainer.FillWith(
                calendar.Description.Entries.Enumerate(),
                elem => elem.Item2.ToString(),
                (_, container, elem) => { InitReward(container, elem, calendar); });
        }

        private void InitReward(ModelsComponentContainer container,
            (WeeklyCalendarDescription.Entry, int) elem, PlayerWeeklyCalendar calendar)
        {
            var rewardsContainer = elem.Item1.Reward;
            var rewards = rewardsContainer.Groups.SelectMany(group => group.Entries)
                .ToArray();
            // Days are numbered from one above the entry index, so index 0 is day 1, and the entry
            // whose day equals the entry count is marked isFinal below.
            int dayNumber = elem.Item2 + 1;
            bool containsLootBox = rewardsContainer.ContainsRandomContent;
            // A loot box card has no single reward thing, so reward is null; otherwise the first
            // entry across all groups is shown, and First throws if there is none.
            var reward = (containsLootBox ? null : rewards.First())?.Thing;
            
            var image = _progressionViewDescription.GetViewDescriptionParamForContainer<ViewImageComponent>("image",
                rewardsContainer, reward).Image;
            var name = _progressionViewDescription.GetViewDescriptionParamForContainer<ViewTextComponent>("name",
                rewardsContainer, reward).Text;
            var claimedStreak = calendar.ClaimedStreak;
            var streak = calendar.Streak;
            container.Text("name").Text.Value = localization.GetTranslate(name);
            container.Image("icon").Img.Value = image;
            // With claimedStreak 2 and streak 3, days 1 and 2 are collected, day 3 is current, day
            // 4 is tomorrow, and days 5 onward are future; isCurrentOrNext marks day 3. If
            // claimedStreak and streak were both 3, it would mark day 4 instead, because && binds
            // tighter than ||.
            container.Bool("isCollected").Value.Value = dayNumber <= claimedStreak;
            var isCurrent = dayNumber > claimedStreak && dayNumber <= streak;
            container.Bool("isCurrent").Value.Value = isCurrent;
            var isTomorrow = dayNumber == streak + 1;
            container.Bool("isTomorrow").Value.Value = isTomorrow;
            container.Bool("isCurrentOrNext").Value.Value = isCurrent || isTomorrow && claimedStreak == streak;
            container.Bool("isFuture").Value.Value = dayNumber > streak + 1;
            container.Text("dayText").Text.Value = localization.GetTranslate("weekly_calendar_day_with_number",
                dayNumber);
            
            container.Bool("isFinal").Value.Value = dayNumber == calendar.Description.Entries.Count;
            container.Bool("isNextRewardToday").Value.Value = _isNextRewardToday;
            container.Bool("isLootBox").Value.Value = containsLootBox;
            if (containsLootBox)
            {
                // The color comes from the loot box shop slot whose reward id matches this
                // container, mapped through the rarity settings; with no matching slot the card
                // falls back to white.
                var lootBoxColor = _playerManager.PlayerState.LootBoxShop.Description.Slots
                    .FirstOrNone(kvp => kvp.Value.Reward.Id == rewardsContainer.Id)
                    .Map(kvp => kvp.Value.Rarity)
                    .Map(_raritySettings.GetRarityColor)
                    .GetOrElse(Color.white);
                container.Color("lootBoxColor").Value.Value = lootBoxColor;
            }
            else
            {
                // Non-loot-box cards show the amount text resolved for the single reward thing.
                container.Text("amount").Text.Value = _countResolver.GetText(reward);
            }

            // Every card gets the same remaining time stored by SetRemainingTime.
            container.Registry<ModelComponentTimer>("timer").Value.Value = _remainingTime;
        }
    }
}
