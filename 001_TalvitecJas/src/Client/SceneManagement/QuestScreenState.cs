/*
 * Runs the quest screen. On entry it opens the quests dialog and offers either only the Bastion
 * faction tab or all tabs, depending on whether factions are locked. It fills the chosen tab's
 * quest lists and the account overview, and wires the screen's events. Claiming and rerolling run
 * as coroutines on a process aggregator created per entry; each executes a player command and then
 * re-enters this same state, so the screen is rebuilt from fresh player data. All listeners go
 * through one subscribe aggregator that is released on exit, and QuestsComparerBySubscription
 * orders the quests inside each list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Quests;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
    /// <summary>
    /// State data is the tab to open; when it is None, CustomEnter falls back to the Bastion
    /// faction tab.
    /// </summary>
    public sealed class QuestScreenState : BaseApplicationStateWithData<Maybe<QuestTab>>
    {
        private static readonly ILog Log = LogManager.CreateLog<QuestScreenState>();

        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly IManagerPlayerSettings _playerSettings;
        [Inject] private readonly FactionViewService _factionService;
        [Inject] private readonly IDateTimeProvider _dateTimeProvider;
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly IManagerPlayerSettings _managerPlayerSettings;
        [Inject] private readonly IProcessAggregatorsFactory _processAggregatorsFactory;
        [Inject] private readonly IRewardScreensQueue _rewardScreensQueue;
        [Inject] private readonly ILockedContentManager _lockedContent;
        [Inject] private readonly ICurrenciesViewService _currenciesViewService;

        /// <summary>
        /// Holds the listeners added in CustomEnter and by the reroll pop-up; CustomExit releases
        /// them all with one Unsubscribe call.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new();

        /// <summary>
        /// A new aggregator is created on every CustomEnter; it runs the claim and reroll
        /// coroutines.
        /// </summary>
        private IProcessAggregator _processAggregator;

        private GuiControllerQuestsScreen _screen;
        private GuiControllerQuestRerollConfirmationPopUp _rerollConfirmationPopUp;

        /// <summary>
        /// Set when a reroll is requested and read by RerollProcess once the pop-up is confirmed;
        /// it is not cleared afterwards.
        /// </summary>
        private PlayerQuest _questForReroll;


        /// <summary>
        /// Resolved on every access, so code that runs after a command reads the current player
        /// state.
        /// </summary>
        private JasPlayer Player => _playerManager.PlayerState;
        private QuestsManager QuestsManager => Player.QuestsManager;

        public QuestScreenState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient)
            : base(blackboard, analyticsClient)
        {
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();

            _processAggregator = _processAggregatorsFactory.Create();

            _screen = _guiManager.CreateDialog<GuiControllerQuestsScreen, GuiComponentedView, ModelsComponentContainer>(GuiMap.QuestsScreen, ShowDialogOptions.DefaultScreenOption);
            _subscribeAggregator.ListenEvent(_screen.OnClickBack, ChangeState<MainScreenState>);
            _subscribeAggregator.ListenEvent(_screen.OnTabClick, OnTabClick);

            // With factions locked, only the Bastion tab is shown, which matches the default tab
            // chosen below.
            QuestTab[] tabs = _lockedContent.IsLocked(LockableContent.Factions)
                ? new[] { QuestTab.Faction(Faction.Bastion) }
                : QuestTab.All;

            _screen.AddTabs(tabs);

            // Calling the click handler directly fills the initial tab and selects it the same way
            // a user click would.
            QuestTab tab = StateData.GetOrElse(QuestTab.Faction(Faction.Bastion));
            OnTabClick(this, tab);

            // The account overview does not depend on the tab, so it is filled once per entry and
            // not on each tab switch.
            InitializeAccountOverview();

            _subscribeAggregator.ListenEvent(_screen.OnClaimRewardClicked, HandleClaimRewardClicked);
            _subscribeAggregator.ListenEvent(_screen.OnRerollClicked, HandleRerollClicked);
            _subscribeAggregator.ListenEvent(_screen.OnGoToClicked, HandleGoToClicked);
            // When a reset timer runs out, the state re-enters itself so the quest lists and
            // timers are rebuilt after the reset.
            _subscribeAggregator.ListenEvent(_screen.OnDailyQuestResetTimerFinished, HandleQuestsUpdated);
            _subscribeAggregator.ListenEvent(_screen.OnWeeklyQuestResetTimerFinished, HandleQuestsUpdated);
            
            _currenciesViewService.ShowDefaultCurrency();
            _subscribeAggregator.ListenEvent(_currenciesViewService.OnAddCurrenciesClicked, 
                delegate { ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton); });
        }

        /// <summary>
        /// Closes the screen and releases every listener. Resetting StateData means a later entry
        /// without data opens the default tab.
        /// </summary>
        protected override void CustomExit()
        {
            base.CustomExit();
            _screen?.Close();
            _screen = null;

            _subscribeAggregator.Unsubscribe();
            _currenciesViewService.Close();
            StateData = Maybe<QuestTab>.None;
        }

        /// <summary>
        /// Rebuilds every content part for one tab. The tab's optional faction scopes reroll
        /// counts, quest lists and reset dates; each list is sorted with
        /// QuestsComparerBySubscription.
        /// </summary>
        private void InitializeTab(QuestTab tab)
        {
            Maybe<Faction> faction = tab.GetFaction();

            int dailyRerolls = QuestsManager.GetRerolls(QuestType.Daily, faction);
            GuiControllerQuestContentPart dailyPart = _screen.Parts[QuestContentParts.Daily];
            dailyPart.SetRerolls(dailyRerolls);

            int weeklyRerolls = QuestsManager.GetRerolls(QuestType.Weekly, faction);
            GuiControllerQuestContentPart weeklyPart = _screen.Parts[QuestContentParts.Weekly];
            weeklyPart.SetRerolls(weeklyRerolls);

            var sortComparer = new QuestsComparerBySubscription(_playerManager);

            // Collects collectable quests of every type for this faction; the completed part is
            // hidden when the list is empty.
            PlayerQuest[] completedQuests = QuestsManager
                .GetQuests(_ => true, faction, CompletedQuestsPredicate)
                .OrderBy(elem => elem, sortComparer).ToArray();
            _screen.Parts[QuestContentParts.Completed].FillQuests(completedQuests);
            bool completedQuestsAvailable = completedQuests.Length > 0;
            _screen.Parts[QuestContentParts.Completed].SetActive(completedQuestsAvailable);

            var mainQuests = QuestsManager.GetQuests(QuestType.Unique, faction, ActiveQuestsPredicate).OrderBy(elem => elem, sortComparer);
            _screen.Parts[QuestContentParts.Main].FillQuests(mainQuests);

            var dailyQuests = QuestsManager.GetQuests(QuestType.Daily, faction, ActiveQuestsPredicate).OrderBy(elem => elem, sortComparer);
            // Rerolling is enabled only when at least one daily reroll remains; for example,
            // dailyRerolls = 0 passes false.
            dailyPart.FillQuests(dailyQuests, dailyRerolls > 0);

            var weeklyQuests = QuestsManager.GetQuests(QuestType.Weekly, faction, ActiveQuestsPredicate).OrderBy(elem => elem, sortComparer);
            weeklyPart.FillQuests(weeklyQuests, weeklyRerolls > 0);

            // Reading the time once makes both timers count from the same instant. For example, a
            // reset at 18:00 with now at 15:30 gives a 2h30m timer.
            var now = _dateTimeProvider.Now;

            var dailyResetDate = QuestsManager.GetResetDate(QuestType.Daily, faction, now);
            dailyPart.SetRerollTimer(dailyResetDate - now);

            var weeklyResetDate = QuestsManager.GetResetDate(QuestType.Weekly, faction, now);
            weeklyPart.SetRerollTimer(weeklyResetDate - now);
        }

        private void InitializeAccountOverview()
        {
            GuiControllerAccountOverviewWidget overviewWidget = _screen.AccountOverviewWidget;
            AccountProgression accountProgression = Player.AccountProgression;

            // The widget is given the progression level plus one; a stored level of 0 is shown as
            // 1.
            var globalLevel = accountProgression.Level + 1;
            overviewWidget.InitLevel(globalLevel);

            foreach (var factionType in FactionUtils.AllFactions)
            {
                var factionProgression = accountProgression.Factions[factionType.ToFaction()];
                var nextLevel = factionProgression.Level + 1;
                var progressionDescription = factionProgression.Description;
                // The index is clamped to the last entry. With 10 entries and level 9, nextLevel
                // is 10, min(10, 9) is 9, and the final entry's rewards are shown at max level.
                var nextRewards = progressionDescription.Entries[Mathf.Min(nextLevel, progressionDescription.Entries.Count - 1)].Rewards;
                overviewWidget.InitFaction(
                    factionType,
                    factionProgression.TotalExp,
                    progressionDescription.GetNextOrMax(factionProgression.Level).Exp,
                    nextLevel,
                    factionProgression.ProgressToNextLevel(),
                    nextRewards);
            }
        }

        /// <summary>
        /// The tab's content is filled before it is marked selected in the screen.
        /// </summary>
        private void OnTabClick(object sender, GameEventSimpleArg<QuestTab> args)
        {
            var tab = args.Value;
            InitializeTab(tab);
            _screen.SelectTab(tab);
        }

        private void HandleClaimRewardClicked(object sender, GameEventSimpleArg<PlayerQuest> args)
        {
            _processAggregator.RegisterIEnumerateProcessor(ClaimRewardProcess(args.Value.Description.Id));
        }

        /// <summary>
        /// The quest is looked up by id when the coroutine runs. If the subscription check fails,
        /// the subscriptions shop opens and nothing is claimed. Otherwise the rewards are queued
        /// for display, the claim command is awaited, and the state re-enters with the current tab
        /// so the same tab reopens.
        /// </summary>
        private IEnumerator ClaimRewardProcess(string questId)
        {
            var quest = QuestsManager.GetQuest(questId);
            if (!_playerManager.CanClaimQuestBySubscription(quest))
            {
                ChangeState<SubscriptionsShopState, ShopOpenerInfo>(
                    ShopOpenerInfo.Quests);

                yield break;
            }

            Talvitec.Jas.Meta.Model.Rewards.RewardsContainer rewards = quest.Description.Rewards;
            _rewardScreensQueue.ShowRewards(rewards);

            yield return _playerManager.ExecuteCommand(new ClaimQuestRewardCommand { QuestId = questId })
                .WaitWithCoroutine();

            ChangeState<QuestScreenState, Maybe<QuestTab>>(Maybe<QuestTab>.Some(_screen.CurrentTab));
        }

        /// <summary>
        /// Opens the reroll confirmation pop-up for the clicked quest. The remaining count is 0
        /// when the quest has no group or the group has no usage. The description key ends in the
        /// lower-cased quest type, for example "rerolls_left_description_daily", and uses Unique
        /// when no group is found. The pop-up's listeners are removed again in
        /// CloseConfirmationPopUp.
        /// </summary>
        private void HandleRerollClicked(object sender, GameEventSimpleArg<PlayerQuest> args)
        {
            _questForReroll = args.Value;
            _rerollConfirmationPopUp = _guiManager.CreateDialog<GuiControllerQuestRerollConfirmationPopUp, GuiComponentedView, ModelsComponentContainer>(GuiMap.QuestRerollConfirmationPopUp, ShowDialogOptions.DefaultDialogOption);
            Maybe<PlayerQuestGroup> questGroup = QuestsManager.GetQuestGroup(_questForReroll);
            int rerollsLeftAmount = questGroup
                                        .FlatMap(group => group.ReRollsUsage.Map(usage => usage.Remains()))
                                        .GetOrElse(0);
            string rerollsLeftDescriptionKey = "rerolls_left_description_" + questGroup.Map(group => group.QuestType)
                                                                                       .GetOrElse(QuestType.Unique)
                                                                                       .ToString()
                                                                                       .ToLower();
            _rerollConfirmationPopUp.SetRerollsLeftDescriptionKey(rerollsLeftDescriptionKey);
            _rerollConfirmationPopUp.SetRerollsLeftAmount(rerollsLeftAmount);
            _subscribeAggregator.ListenEvent(_rerollConfirmationPopUp.OnRerollButtonClicked, OnRerollConfirmed);
            _subscribeAggregator.ListenEvent(_rerollConfirmationPopUp.OnCancelButtonClicked, OnRerollCancelled);
        }

        private void OnRerollCancelled(object sender, GameEventArgs args)
        {
            CloseConfirmationPopUp();
        }

        private void OnRerollConfirmed(object sender, GameEventArgs args)
        {
            // The pop-up is closed and unsubscribed before the reroll coroutine is queued.
            CloseConfirmationPopUp();
            _processAggregator.RegisterIEnumerateProcessor(RerollProcess());
        }

        /// <summary>
        /// Sends the reroll command for the stored quest and, once it finishes, re-enters this
        /// state without tab data, unlike ClaimRewardProcess.
        /// </summary>
        private IEnumerator RerollProcess()
        {
            if (_questForReroll == null)
            {
                yield break;
            }

            yield return _playerManager.ExecuteCommand(new ReRollQuestCommand { QuestId = _questForReroll.Id }).WaitWithCoroutine();
            ChangeState<QuestScreenState>();
        }

        /// <summary>
        /// The null check lets cancel and confirm both call this without failing. Only the pop-up's
        /// two listeners are removed, and the screen's listeners stay active.
        /// </summary>
        private void CloseConfirmationPopUp()
        {
            if (_rerollConfirmationPopUp == null)
            {
                return;
            }

            _subscribeAggregator.UnsubscribeEvent(_rerollConfirmationPopUp.OnRerollButtonClicked, OnRerollConfirmed);
            _subscribeAggregator.UnsubscribeEvent(_rerollConfirmationPopUp.OnCancelButtonClicked, OnRerollCancelled);
            _rerollConfirmationPopUp.Close();
            _rerollConfirmationPopUp = null;
        }

        /// <summary>
        /// A quest tied to a faction makes that faction current and opens the hangar; a quest
        /// without a faction leads to the main screen.
        /// </summary>
        private void HandleGoToClicked(object sender, GameEventSimpleArg<PlayerQuest> args)
        {
            var description = args.Value.Description;
            if (description.Faction.TryGet(out Faction faction))
            {
                _factionService.CurrentFaction.Value = faction;
                ChangeState<HangarState>();
            }
            else
            {
                ChangeState<MainScreenState>();
            }
        }

        private void HandleQuestsUpdated(object sender, GameEventArgs args)
        {
            ChangeState<QuestScreenState>();
        }

        /// <summary>
        /// Active quests fill the main, daily and weekly lists; CanCollect quests fill the
        /// completed list.
        /// </summary>
        private static bool ActiveQuestsPredicate(QuestState state) => state == QuestState.Active;
        private static bool CompletedQuestsPredicate(QuestState state) => state == QuestState.CanCollect;
    }

    /// <summary>
    /// Orders quests for display. Null values sort first.
    /// </summary>
    internal sealed class QuestsComparerBySubscription : IComparer<PlayerQuest>
    {
        private readonly IPlayerManagerHighLevel _playerManager;

        internal QuestsComparerBySubscription(IPlayerManagerHighLevel playerManager)
        {
            _playerManager = playerManager;
        }

        /// <summary>
        /// When neither quest is collectable, subscription-required quests come first, then higher
        /// progress comes first. A collectable quest comes before a non-collectable one. When both
        /// are collectable, subscription-required quests come first only if the active subscription
        /// grants additional quests; otherwise they come last.
        /// </summary>
        public int Compare(PlayerQuest x, PlayerQuest y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (y is null)
            {
                return 1;
            }

            if (x is null)
            {
                return -1;
            }

            bool isXSubscriptionRequired = x.Description.SubscriptionRequired;
            bool isYSubscriptionRequired = y.Description.SubscriptionRequired;
            if (x.State != QuestState.CanCollect && y.State != QuestState.CanCollect)
            {
                // Comparing y to x puts true first: if x requires a subscription and y does not,
                // false.CompareTo(true) is -1, so x sorts first.
                int subscriptionComparisonResult = isYSubscriptionRequired.CompareTo(isXSubscriptionRequired);
                return subscriptionComparisonResult != 0 ? subscriptionComparisonResult : y.Progress.CompareTo(x.Progress);
            }

            if (x.State == QuestState.CanCollect && y.State != QuestState.CanCollect)
            {
                return -1;
            }

            if (x.State != QuestState.CanCollect && y.State == QuestState.CanCollect)
            {
                return 1;
            }

            ActiveSubscription activeSubscription;
            bool hasAdditionalQuests = _playerManager.GetActiveSubscription().TryGet(out activeSubscription) && activeSubscription.Bonuses.HasAdditionalQuests();
            return hasAdditionalQuests ? isYSubscriptionRequired.CompareTo(isXSubscriptionRequired) : isXSubscriptionRequired.CompareTo(isYSubscriptionRequired);
        }
    }
}
