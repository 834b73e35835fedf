/*
 * An application state that shows the weekly calendar screen. On entry it goes to the main screen
 * if no calendars are configured, if no reward is pending (unless OpenData asked to skip that
 * check) or if the content is locked. Otherwise a coroutine claims continuous previous rewards,
 * refreshes the player once the calendar update date has passed, and then builds the screen and
 * subscribes to its events. Claims run one at a time as coroutines. A timer coroutine refreshes
 * the player when the calendars roll over and re-enters this state through OpenData. SetStateData
 * has to run before CustomEnter for its values to take effect.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Notifications;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Extensions.ReadOnly;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using MathNet.Numerics.Random;
using Zenject;
using RewardsCollection = Talvitec.Jas.Client.SceneManagement.LevelUpRewards.RewardsCollection;

namespace Talvitec.Jas.Client.WeeklyCalendar
{
    public sealed class WeeklyCalendarState : BaseApplicationState, IStateDataReceiver<WeeklyCalendarState.OpenData>
    {
        private static readonly ILog Log = LogManager.CreateLog<WeeklyCalendarState>();

        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager;

        [Inject]
        private readonly IGuiManager _guiManager;

        [Inject]
        private readonly SubscribeAggregator _subscribeAggregator;

        [Inject]
        private readonly IProcessAggregator _processAggregator;

        [Inject]
        private readonly IDateTimeProvider _dateTimeProvider;

        [Inject]
        private readonly ICurrenciesViewService _currenciesView;

        [Inject]
        private readonly IRewardScreensQueue _rewardScreensQueue;

        [Inject]
        private readonly ILockedContentManager _lockedContent;

        [Inject]
        private readonly INotificationsScheduler _notificationsScheduler;

        [Inject]
        private readonly VisitedCalendarsStorage _visitedCalendarsStorage;

        [Inject]
        private readonly CalendarNotificationsHelper _notificationsHelper;

        [Inject]
        private readonly OffersViewService _offersViewService;

        private GuiControllerCalendarScreen _calendarScreen;

        /// <summary>
        /// Comes from OpenData. When true, CustomEnter shows the screen even if no calendar reward
        /// is pending. CustomExit clears it.
        /// </summary>
        private bool _skipRewardsCheck;
        /// <summary>
        /// Holds the calendar to select first, which overrides the automatic choice in
        /// UpdateAllCalendars. It is None when OpenData carried a null or empty id, and CustomExit
        /// does not clear it.
        /// </summary>
        private Maybe<string> _calendarToOpen;
        /// <summary>
        /// Holds the player refresh started by the timer coroutine. A claim that begins after it
        /// exists waits for it first.
        /// </summary>
        private Task<JasPlayer> _updatePlayerTask;
        /// <summary>
        /// Holds the timer coroutine, so that a claim waiting on a refresh can stop the timer.
        /// </summary>
        private ICoroutineProcessor _updateCalendarProcess;
        /// <summary>
        /// Holds the running claim coroutine. Back and claim clicks are ignored while it is
        /// unfinished.
        /// </summary>
        private ICoroutineProcessor _claimProcess;

        public WeeklyCalendarState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
        }

        public sealed class OpenData
        {
            public readonly bool SkipRewardsCheck;
            public readonly string CalendarIdToOpen;

            public OpenData(bool skipRewardsCheck, string calendarIdToOpen)
            {
                SkipRewardsCheck = skipRewardsCheck;
                CalendarIdToOpen = calendarIdToOpen;
            }

            /// <summary>
            /// Skips the reward check and leaves the calendar choice automatic, because
            /// SetStateData turns the empty id into None.
            /// </summary>
            public static OpenData GuaranteeShowScreen => new OpenData(true, string.Empty);
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();

            // The three checks run in order. The first one that fails leaves for MainScreenState
            // without creating the screen.
            if (_playerManager.PlayerState.Config.Value.WeeklyCalendars.IsEmpty())
            {
                ExitState();
                return;
            }

            if (!_skipRewardsCheck && !_playerManager.HasAnyCalendarReward())
            {
                ExitState();
                return;
            }

            if (_lockedContent.IsLocked(LockableContent.WeeklyCalendar))
            {
                ExitState();
                return;
            }

            // The screen is built inside the coroutine, so previous rewards and any player refresh
            // finish before it appears.
            _processAggregator.RegisterIEnumerateProcessor(ShowCalendarProcess());
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            CloseScreen();
            // Only the skip flag and the refresh task are reset. _calendarToOpen keeps its value
            // until the next SetStateData.
            _skipRewardsCheck = false;
            _updatePlayerTask = null;
        }

        private void CloseScreen()
        {
            _subscribeAggregator.Unsubscribe();
            _calendarScreen?.Close();
            _calendarScreen = null;
            _updateCalendarProcess = null;
            _claimProcess = null;
            _processAggregator.UnInit();
            _currenciesView.Close();
        }

        private IEnumerator ShowCalendarProcess()
        {
            yield return TryShowPreviousRewards();

            // Once the stored calendar update date has passed, the player is fetched again before
            // any calendar data reaches the screen.
            if (_dateTimeProvider.Now > _playerManager.GetCalendarsUpdateDate())
            {
                yield return _playerManager.Get(true).WaitWithCoroutine();
            }

            ShowCalendar();
        }

        private void ShowCalendar()
        {
            _calendarScreen = _guiManager.CreateDialog<GuiControllerCalendarScreen, GuiComponentedView, ModelsComponentContainer>(GuiMap.WeeklyCalendarScreen, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
            // Every listener goes through the aggregator, so the single Unsubscribe in CloseScreen
            // removes all of them.
            _subscribeAggregator.ListenEvent<GameEventArgs>(_calendarScreen.OnBackClick, HandleBackClick);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_calendarScreen.OnClaimClick, ClaimRewards);
            _subscribeAggregator.ListenEvent<GameEventSimpleArg<string>>(_calendarScreen.OnTabClick, HandleCalendarClick);
            _subscribeAggregator.ListenEvent<GameEventArgs>(_calendarScreen.OnMoreRewardsClick, HandleMoreRewardsClick);

            UpdateAllCalendars(out var calendarToShow);
            _calendarScreen.SelectCalendar(calendarToShow.Id);

            // False when there is no active subscription. Otherwise it shows whether the
            // subscription's bonuses include the continuous weekly calendar.
            _calendarScreen.HasPrimePlus.Value.Value = _playerManager
                .GetActiveSubscription()
                .Map(subscription => subscription.Bonuses.HasContinuousWeeklyCalendar())
                .GetOrElse(false);

            // The handle is kept so that ClaimCalendarRewardProcess can stop the timer.
            _updateCalendarProcess = _processAggregator.RegisterIEnumerateProcessor(UpdateCalendarOnTimerFinish());

            _currenciesView.ShowDefaultCurrency();
            _subscribeAggregator.ListenEvent<GameEventArgs>(_currenciesView.OnAddCurrenciesClicked,
                () => { ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton); });
        }

        /// <summary>
        /// Pushes each calendar to the screen in ascending GetCalendarPriority order and then picks
        /// the one to show. The default is the first calendar, and First() needs at least one. The
        /// backward scan overwrites its pick on every match, so the earliest claimable or notified
        /// calendar wins. For example, in order A, B, C with B and C claimable, it checks C and
        /// then B, ending on B. An explicit _calendarToOpen overrides all of this.
        /// </summary>
        private void UpdateAllCalendars(out PlayerWeeklyCalendar calendarToShow)
        {
            var allCalendars = _playerManager.AllCalendars()
                .OrderBy(calendar => calendar.GetCalendarPriority())
                .ToArray();

            foreach (var calendar in allCalendars)
            {
                var calendarId = calendar.Id;
                _calendarScreen.SetCalendar(calendarId, calendar);
            }

            calendarToShow = allCalendars.First();

            for (var i = allCalendars.Length - 1; i >= 0; i--)
            {
                var calendar = allCalendars[i];
                var hasNotification = _notificationsHelper.HasNotification(calendar);
                if (_playerManager.CanClaimCalendarReward(calendar) || hasNotification)
                {
                    calendarToShow = calendar;
                }
            }

            if (_calendarToOpen.TryGet(out var calendarIdToOpen))
            {
                calendarToShow = _playerManager.GetCalendar(calendarIdToOpen);
            }
        }

        private void SyncCalendarState(PlayerWeeklyCalendar calendar)
        {
            _calendarScreen.SetHasAvailableRewards(calendar.HasAvailableRewards);

            var nextTimeFrameStartedAt = calendar.NextTimeFrameStartedAt;
            // Compares only day-of-month values. Remaining time is measured with the player
            // manager's clock, while this check uses the injected provider.
            var isSameDay = nextTimeFrameStartedAt.Day == _dateTimeProvider.Now.Day;

            var remainingTime = nextTimeFrameStartedAt - _playerManager.DateTimeProvider.Now;
            _calendarScreen.SetRemainingTime(remainingTime, isSameDay);

            // Refreshes the locked, has-reward and more-rewards flags for the calendar just
            // synced.
            UpdateCalendarActionButtonState(calendar);
        }

        private void HandleMoreRewardsClick(object sender, GameEventArgs args)
        {
            // Selects the next locked calendar so its tab is shown. If there is none, it logs an
            // error and calls ClaimRewards for the current tab with null args.
            var calendar = _playerManager.GetNextLockedCalendar();

            if (calendar.TryGet(out var playerWeeklyCalendar))
            {
                _calendarScreen.SelectCalendar(playerWeeklyCalendar.Id);

                return;
            }

            Log.Error("Invalid state occured, player requested more rewards, but can't find better calendar for player. Exiting!");
            ClaimRewards(this, null);
        }

        private void HandleCalendarClick(object sender, GameEventSimpleArg<string> args)
        {
            var calendarId = args.Value;

            var newCalendar = _playerManager.GetCalendar(calendarId);

            // Marks the clicked calendar visited, then rebuilds every tab (throwing away the
            // computed choice) and syncs the action state for the clicked calendar.
            _visitedCalendarsStorage.MarkCalendarVisited(calendarId);

            UpdateAllCalendars(out _);

            SyncCalendarState(newCalendar);
        }

        private void HandleBackClick(object sender, GameEventArgs args)
        {
            // Only one claim runs at a time. A process with nothing to wait for ends (and may exit the
            // state) before it is stored, so a completed one does not count.
            if (_claimProcess != null && !_claimProcess.IsCompleted)
            {
                return;
            }

            // The back button claims everything pending with isExiting true, so the state leaves
            // once the reward screens have finished.
            _claimProcess = _processAggregator.RegisterIEnumerateProcessor(ClaimCalendarRewardProcess(true));
        }

        private void ClaimRewards(object sender, GameEventArgs args)
        {
            // Uses the same one-claim-at-a-time guard as HandleBackClick.
            if (_claimProcess != null && !_claimProcess.IsCompleted)
            {
                return;
            }

            var calendarId = _calendarScreen.CurrentCalendarId;
            var calendar = _playerManager.GetCalendar(calendarId);

            // A locked calendar tied to a subscription tier opens the subscription shop instead of
            // claiming, and ReopenScreen is passed to it as the callback.
            if (!_playerManager.IsCalendarUnlocked(calendar) && calendar.Description.SubscriptionTier.TryGet(out var subscriptionTier))
            {
                _offersViewService.ShowSubscriptionsShopPopUp(subscriptionTier, ReopenScreen);
                return;
            }

            // Claims every claimable calendar, not only the one on screen, and keeps the screen
            // open afterwards.
            _claimProcess = _processAggregator.RegisterIEnumerateProcessor(ClaimCalendarRewardProcess(false));
        }

        private IEnumerator ClaimCalendarRewardProcess(bool isExiting)
        {
            // If the timer has already started a refresh, the timer is stopped before it can reach
            // ReopenScreen, and the claim waits for the refresh.
            if (_updatePlayerTask != null)
            {
                _updateCalendarProcess.Stop();
                yield return _updatePlayerTask.WaitWithCoroutine();
            }

            // The current tab is the fallback selection when nothing is claimed. Otherwise the
            // last calendar claimed is selected.
            var lastClaimedCalendarId = _calendarScreen.CurrentCalendarId;

            foreach (var calendar in _playerManager.AllCalendars())
            {
                if (_playerManager.CanClaimCalendarReward(calendar))
                {
                    var options = RewardScreenViewOptions.Default;
                    options.rewardOriginHeaderLocalizationKey = Maybe.Some(LocalizationExtensions.GetCalendarNameKey(calendar));

                    // The reward screen is queued before the claim command runs, and its rewards
                    // are computed locally from the calendar's streak.
                    var rewards = new RewardsCollection(GetRewards(calendar));
                    _rewardScreensQueue.ShowRewards(rewards, options);

                    _visitedCalendarsStorage.MarkCalendarVisited(calendar.Id);

                    var command = new ClaimWeeklyCalendarRewardsCommand
                    {
                        CalendarId = calendar.Id
                    };

                    var taskPlayerClaim = _playerManager.ExecuteCommand(command);

                    // Each claim waits for its command to finish before the next calendar is
                    // checked.
                    yield return taskPlayerClaim.WaitWithCoroutine();

                    lastClaimedCalendarId = calendar.Id;
                }
            }

            // Notifications are rescheduled after all claims, so the schedule reflects the new
            // calendar state.
            _notificationsScheduler.RescheduleNotifications();

            // Waits until the queued reward screens are finished before exiting or reselecting a
            // tab.
            yield return _rewardScreensQueue.WaitForScreensFinish();

            if (isExiting)
            {
                ExitState();
            }
            else
            {
                _calendarScreen.SelectCalendar(lastClaimedCalendarId);
            }

            // Clearing the field lets the next claim start.
            _claimProcess = null;
        }

        /// <summary>
        /// Lazily yields one container per unclaimed streak day, from ClaimedStreak+1 up to Streak.
        /// For example, Streak 5 and ClaimedStreak 2 give days 3, 4 and 5. Nothing is yielded when
        /// ClaimedStreak is at or above Streak.
        /// </summary>
        private static IEnumerable<RewardsCollection.UnpackedRewardsContainer> GetRewards(PlayerWeeklyCalendar calendar)
        {
            var streak = calendar.Streak;
            var claimedStreak = calendar.ClaimedStreak;

            while (claimedStreak < streak)
            {
                yield return GetRewardForDay(calendar, ++claimedStreak);
            }
        }

        private static RewardsCollection.UnpackedRewardsContainer GetRewardForDay(PlayerWeeklyCalendar calendar, int day)
        {
            // Day numbers start at 1, so day 1 reads Entries[0].
            var dayReward = calendar.Description.Entries[day - 1].Reward;
            // Seeding with BaseSeed plus day makes each day's draw repeatable. For example,
            // BaseSeed 1000 and day 3 always seed 1003.
            var random = new Xorshift(calendar.BaseSeed + day);
            var unpackedRewards = dayReward.Open(random);
            return new RewardsCollection.UnpackedRewardsContainer(dayReward, unpackedRewards);
        }

        private void ExitState()
        {
            ChangeState<MainScreenState>();
        }

        private IEnumerator UpdateCalendarOnTimerFinish()
        {
            // Time before start of new calendar.
            var waitingTime = _playerManager.GetTimeSpanToUpdateCalendars().TotalSeconds;

            // Small pad to allow possible inaccuracies while awaiting
            waitingTime += 0.25f;
            yield return new CoroutineSystemWaitForSeconds(waitingTime);

            // Stored so that a claim started from now on waits for this refresh.
            _updatePlayerTask = _playerManager.Get(true);

            yield return _updatePlayerTask.WaitWithCoroutine();

            // Re-enters the state on the refreshed player data and keeps the current tab.
            ReopenScreen();
        }

        private void ReopenScreen()
        {
            // The true flag stops CustomEnter's reward check from sending the player to the main
            // screen, and the current tab id is selected again.
            ChangeState<WeeklyCalendarState, OpenData>(new OpenData(true, _calendarScreen.CurrentCalendarId));
        }

        private void UpdateCalendarActionButtonState(PlayerWeeklyCalendar calendar)
        {
            var calendarsAmountAvailableToClaim = _playerManager.AllCalendars().Where(elem => _playerManager.CanClaimCalendarReward(elem)).ToArray();

            var isCalendarLocked = !_playerManager.IsCalendarUnlocked(calendar);
            // The multi-reward flag needs the shown calendar to be unlocked and more than one
            // calendar to be claimable.
            _calendarScreen.HasMoreThanOneReward.Value.Value = !isCalendarLocked && calendarsAmountAvailableToClaim.Length > 1;
            // Locked calendars also count as having a reward. ClaimRewards then routes them to the
            // subscription shop when a tier is set.
            _calendarScreen.HasReward.Value.Value = isCalendarLocked || calendar.HasAvailableRewards;
            _calendarScreen.IsCurrentCalendarLocked.Value.Value = isCalendarLocked;

            _calendarScreen.CanBuyBetterCalendar.Value.Value = _playerManager.GetBetterCalendar().HasValue;
        }

        private IEnumerator TryShowPreviousRewards()
        {
            // Each calendar with unclaimed continuous rewards gets its own "previous rewards"
            // screen and its own claim command, handled one calendar after another.
            foreach (var calendar in _playerManager.AllCalendars())
            {
                var unclaimedRewards = calendar.GetUnclaimedRewards().ToArray();

                if (unclaimedRewards.Length == 0)
                    continue;

                // Reuses GetRewardForDay with each reward's DayNumber, so these rewards come from
                // the same seeded draw as a normal claim.
                var rewards = new RewardsCollection(unclaimedRewards.Select(reward => GetRewardForDay(calendar, reward.DayNumber)));
                var screenOptions = RewardScreenViewOptions.Default;
                screenOptions.rewardOriginHeaderLocalizationKey = Maybe.Some(LocalizationExtensions.GetCalendarNameKey(calendar));
                screenOptions.headerLocalizationKey = Maybe.Some("rewards_screen_previous_rewards_title");
                _rewardScreensQueue.ShowRewards(rewards, screenOptions);

                yield return _playerManager.ExecuteCommand(new ClaimContinuousWeeklyCalendarRewardsCommand
                {
                    CalendarId = calendar.Id
                }).WaitWithCoroutine();
            }

            // Returns only after every queued screen has finished, so the calendar screen opens
            // after them.
            yield return _rewardScreensQueue.WaitForScreensFinish();
        }

        void IStateDataReceiver<OpenData>.SetStateData(OpenData openData)
        {
            _skipRewardsCheck = openData.SkipRewardsCheck;
            // A null or empty id becomes None, which leaves UpdateAllCalendars to make its own
            // choice.
            _calendarToOpen = string.IsNullOrEmpty(openData.CalendarIdToOpen) ? Maybe.None<string>() : Maybe.Some(openData.CalendarIdToOpen);
        }
    }
}
