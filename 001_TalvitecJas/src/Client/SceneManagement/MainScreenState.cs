/*
 * Runs the lobby main screen while the application is in that state, and turns widget clicks into
 * changes to other states. CustomEnter finds the scene's camera references and takes the main
 * screen controller from the GUI cache. It then routes widget, faction and highlight events
 * through _subscribeAggregator, and shows either an offer screen or the default currency bar.
 * CustomExit undoes this. State kept between calls: _mainScreen, the drop-team dialog, and a
 * calendar refresh coroutine on _processAggregator that reschedules itself. The battle button's
 * action depends on the button's current state, which covers solo play, squad member readiness and
 * squad leader matchmaking.
 */
using System;
using System.Collections;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.SceneManagement.GoToBattleSequence;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Notifications;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Client.WeeklyCalendar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Offers;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Jas.Shared.Extensions.ReadOnly;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Zenject;
using Talvitec.Jas.Client.UI.Lobby.UIComponent;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class MainScreenState : BaseApplicationState
    {
        private static readonly ILog Log = LogManager.CreateLog<MainScreenState>();

        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager;

        [Inject]
        private readonly IDateTimeProvider _dateTimeProvider;

        [Inject]
        private readonly ISquadManager _squadManager;

        [Inject]
        private readonly ILobbyMenuStates _viewLobbyMenuStates;

        [Inject]
        private readonly IMetaCameraManager _metaCameraManager;

        [Inject]
        private readonly FactionViewService _factionService;

        [Inject]
        private readonly IViewClientSquadService _viewClientSquadService;

        [Inject]
        private readonly GoToMatchController _goToMatchController;

        [Inject]
        private readonly ILobbyPlayerPanel _lobbyPlayerPanel;

        [Inject]
        private readonly ILockedContentManager _lockedContent;

        [Inject]
        private readonly IContentHighlightController _contentHighlight;

        [Inject]
        private readonly IMetaTutorialEventsAggregator _metaTutorialEvents;

        [Inject]
        private readonly ChangeNicknameController _changeNicknameController;

        [Inject]
        private readonly LevelUpController _levelUpController;

        [Inject]
        private readonly HangarModel _hangarModel;

        [Inject]
        private readonly IResourcesAggregator _resourcesAggregator;

        [Inject]
        private readonly SubscribeAggregator _subscribeAggregator;

        [Inject]
        private readonly GoToBattleSequenceExecutor _goToBattleSequenceExecutor;

        [Inject]
        private readonly NotificationsHelper _notifications;

        [Inject]
        private readonly OffersViewService _offersViewService;

        [Inject]
        private readonly SubscriptionWidgetService _subscriptionWidget;

        [Inject]
        private readonly ExpiredSubscriptionController _expiredSubscriptionController;

        [Inject]
        private readonly ICurrenciesViewService _currenciesViewService;

        [Inject]
        private readonly GuiScreensCache _guiScreensCache;

        private readonly IGuiManager _guiManager;
        private readonly IProcessAggregator _processAggregator;

        private GuiControllerMainScreen _mainScreen;
        private GuiControllerDropTeamSelectionDialog _dropteamSelectionDialog;

        private ICoroutineProcessor _calendarUpdateProcess;

        /// <summary>
        /// The process aggregator is created from the factory for this state, so UnInit on exit
        /// stops only the coroutines this state registered, such as the calendar refresh and the
        /// go-to-battle sequence.
        /// </summary>
        public MainScreenState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
            _guiManager = blackboard.Main.GuiManager;
            _processAggregator = blackboard.Main.ProcessAggregatorsFactory.Create();
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            // Expects the scene to contain a MainScreenSceneReferences object; if none is found,
            // the next line dereferences null.
            var mainScreenSceneReferences = UnityEngine.Object.FindObjectOfType<MainScreenSceneReferences>();
            _metaCameraManager.Camera.ActivateCineMachineCamera(mainScreenSceneReferences.VirtualCamera);

            // The main screen must be created before the listeners below, because their handlers
            // dereference _mainScreen.
            CreateMainScreen();
            _lobbyPlayerPanel.Show();
            // When the current faction changes, whether from the drop-team dialog or elsewhere,
            // the progression widget is redrawn for the new faction.
            _subscribeAggregator.ListenEvent(_factionService.CurrentFaction, HandleChangeCurrentFaction);
            _subscribeAggregator.ListenEvent(_contentHighlight.GoToBattleAttention.OnValueChanged, new Action(UpdateGoToBattleButtonHighlight));
            _subscribeAggregator.ListenEvent(_contentHighlight.SquadsAttention.OnValueChanged, new Action(UpdateSquadWidgetHighlight));

            EnterLobbyMenu();

            _subscriptionWidget.Show();
            _subscribeAggregator.ListenEvent(_subscriptionWidget.SubscriptionClicked, () =>
            {
                ChangeState<SubscriptionsShopState, ShopOpenerInfo>(ShopOpenerInfo.MainScreenWidget);
            });

            // These two calls run on every entry to the state; each one decides for itself whether
            // a dialog is due.
            _levelUpController.TryShowRewards();
            _expiredSubscriptionController.TryShowSubscriptionExpiredDialog();
            _subscribeAggregator.ListenEvent(_currenciesViewService.OnAddCurrenciesClicked, () =>
            {
                ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton);
            });
            
            // TryShowOfferScreen returning true means an offer is on screen, so the offer branch
            // is used. That branch waits for OnCloseOfferScreen before it switches to the
            // main-screen currency setup.
            if (_offersViewService.TryShowOfferScreen())
            {
                InitOfferBranch();
            }
            else
            {
                InitMainScreenBranch();
            }

            // The tutorial is notified last, after the screen, menu and listeners are all in
            // place.
            _metaTutorialEvents.NotifyMainScreenOpen();
        }

        private void InitOfferBranch()
        {
            // Differs from InitMainScreenBranch only in the third argument. HandleCloseOfferScreen
            // later re-shows the currency bar with the main-screen value.
            _currenciesViewService.ShowDefaultCurrency(UILayers.Dialog, true, false);
            _subscribeAggregator.ListenEvent(_currenciesViewService.OnSettingsClicked, HandleClickSettings);
            _subscribeAggregator.ListenEvent(_offersViewService.OnCloseOfferScreen, HandleCloseOfferScreen);
        }
        
        private void UninitOfferBranch()
        {
            // Both listeners are removed before InitMainScreenBranch adds the settings listener
            // again. Without this, a settings click would reach HandleClickSettings twice.
            _subscribeAggregator.UnsubscribeEvent(_currenciesViewService.OnSettingsClicked, HandleClickSettings);
            _subscribeAggregator.UnsubscribeEvent(_offersViewService.OnCloseOfferScreen, HandleCloseOfferScreen);
        }

        private void InitMainScreenBranch()
        {
            _currenciesViewService.ShowDefaultCurrency(UILayers.Dialog, true, true);
            _subscribeAggregator.ListenEvent(_currenciesViewService.OnSettingsClicked, HandleClickSettings);
        }

        private void HandleCloseOfferScreen(object sender, GameEventArgs args)
        {
            UninitOfferBranch();
            InitMainScreenBranch();
        }

        private void HandleChangeCurrentFaction(object sender, GenericEventArg<Faction> args)
        {
            _mainScreen.ProgressionShortWidget.Show(args.Value, _playerManager.PlayerState);
        }

        protected override void CustomExit()
        {
            base.CustomExit();

            // The drop-team dialog is closed before CloseDialog because CloseDropTeamSelection
            // reaches into _mainScreen.DropTeamWidget, and CloseDialog sets _mainScreen to null.
            CloseDropTeamSelection();
            CloseDialog();
            _currenciesViewService.Close();
            _lobbyPlayerPanel.Hide();
            // Stops the calendar refresh loop and any running go-to-battle sequence, so no
            // coroutine outlives the state.
            _processAggregator.UnInit();
            _subscribeAggregator.Unsubscribe();
            _viewLobbyMenuStates.Dispose();

            _resourcesAggregator.ReleaseAllAssetHolders();
            _subscriptionWidget.Close();
            _subscribeAggregator.Unsubscribe();
        }

        private void EnterLobbyMenu()
        {
            _viewLobbyMenuStates.Show();
            _viewLobbyMenuStates.Select(LobbyMenuTab.MainScreen);

            _subscribeAggregator.ListenEvent(_viewLobbyMenuStates.OnChangeStateRequest, HandleReceiveChangeStateRequest);
        }
        
        /// <summary>
        /// Maps the lobby menu's string requests to states; any string not listed throws
        /// ArgumentOutOfRangeException with the value in the message.
        /// </summary>
        private void HandleReceiveChangeStateRequest(object sender, GameEventSimpleArg<string> args)
        {
            switch (args.Value)
            {
                case "hangar":
                    ChangeState<HangarState>();
                    break;
                case "armory":
                    ChangeState<ArmoryHubScreenState>();
                    break;
                case "shopsHub":
                    ChangeState<ShopHubScreenState>();
                    break;
                case "storeId":
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"{this}.{nameof(HandleReceiveChangeStateRequest)} not implemented: {args.Value}");
            }
        }

        private void CreateMainScreen()
        {
            // The cached main screen controller is reused on each entry; the SetActive(true) call
            // pairs with SetActive(false) in CloseDialog.
            _mainScreen = _guiScreensCache.Get<GuiControllerMainScreen>(GuiMap.MainScreen);
            _mainScreen.SetActive(true);
            _mainScreen.UpdateBattleButtonState(BattleButtonState.SingleGoToBattle);
            _lobbyPlayerPanel.Show();            
            // The squad widgets are built with this state's process and subscribe aggregators, so
            // their coroutines and listeners are removed by the same teardown in CustomExit.
            _viewClientSquadService.ConstructSquadGuiWidgets(_processAggregator, _subscribeAggregator, _mainScreen);
            // Runs after _mainScreen is assigned, because it fills the screen's DropTeamWidget.
            UpdateCurrentDropTeam();
            _viewClientSquadService.SquadGuiWidgets();

            _subscribeAggregator.ListenEvent(_mainScreen.DropTeamWidget.OnChangeRequest, HandleChangeDropTeamRequest);
            _subscribeAggregator.ListenEvent(_mainScreen.OnClickBattle, HandleClickBattle);
            _subscribeAggregator.ListenEvent(_mainScreen.QuestsWidget.OnQuestsClick, ChangeState<QuestScreenState>);
            _mainScreen.ProgressionShortWidget.Show(_factionService.CurrentFaction.Value, _playerManager.PlayerState);
            _subscribeAggregator.ListenEvent(_mainScreen.ProgressionShortWidget.OnClick, ChangeState<AccountProgressionState>);
            UpdateGoToBattleButtonHighlight();
            
            _subscribeAggregator.ListenEvent(_lobbyPlayerPanel.OnPlayerInfoClick, OnPlayerInfoClick);

            var weeklyCalendarWidget = _mainScreen.WeeklyCalendarWidget;
            // Visibility is checked only once, on entry; the refresh loop started below does not
            // change it.
            weeklyCalendarWidget.SetVisible(IsCalendarAvailable());

            _subscribeAggregator.ListenEvent(weeklyCalendarWidget.OnWeeklyCalendarClick, () =>
            {
                ChangeState<WeeklyCalendarState, WeeklyCalendarState.OpenData>(WeeklyCalendarState.OpenData.GuaranteeShowScreen);
            });

            StartCalendarUpdateProcess();
        }

        /// <summary>
        /// Each run of the loop ends by calling this method again. It unregisters the previous
        /// processor before registering a new one, so at most one refresh coroutine is tracked.
        /// Once calendars are empty or locked, the early return ends the loop.
        /// </summary>
        private void StartCalendarUpdateProcess()
        {
            if (!IsCalendarAvailable())
            {
                return;
            }
            
            if (_calendarUpdateProcess != null)
            {
                _processAggregator.UnregisterIEnumerateProcessor(_calendarUpdateProcess);
            }

            _calendarUpdateProcess = _processAggregator.RegisterIEnumerateProcessor(UpdateCalendarDataProcess());
        }

        /// <summary>
        /// Example: if GetTimeSpanToUpdateCalendars returns 90 minutes, the coroutine waits 5400
        /// seconds. It then waits for a forced player refresh (Get(true)) and schedules the next
        /// cycle from the new data.
        /// </summary>
        private IEnumerator UpdateCalendarDataProcess()
        {
            double timeToNextUpdate = _playerManager.GetTimeSpanToUpdateCalendars().TotalSeconds;
            yield return new CoroutineSystemWaitForSeconds(timeToNextUpdate);
            yield return _playerManager.Get(true).WaitWithCoroutine();
            StartCalendarUpdateProcess();
        }

        /// <summary>
        /// A new dialog is created for each change request. Its two listeners are removed in
        /// CloseDropTeamSelection, so they do not pile up across repeated opens.
        /// </summary>
        private void HandleChangeDropTeamRequest(object sender, GameEventArgs args)
        {
            _dropteamSelectionDialog = _guiManager.CreateDialog<GuiControllerDropTeamSelectionDialog, GuiComponentedView, ModelsComponentContainer>(GuiMap.DropTeamSelectionDialog, ShowDialogOptions.DialogWithoutFade, "lobbyResourcesContext");
            var currentPlayer = _playerManager.PlayerState;
            var currentFaction = _factionService.CurrentFaction.Value;
            _dropteamSelectionDialog.CreateDropTeams(currentPlayer.Characters, currentPlayer.DropTeams, currentFaction, _playerManager.HasActiveSubscription());

            _subscribeAggregator.ListenEvent(_dropteamSelectionDialog.OnChangeDropTeam, HandleDropTeamChange);
            _subscribeAggregator.ListenEvent(_dropteamSelectionDialog.OnCloseClick, HandleCloseDropTeamSelection);
        }

        /// <summary>
        /// Can be called more than once. FinishSelection runs even when no dialog is open, and the
        /// null-conditional operators let it run after CloseDialog has cleared _mainScreen.
        /// </summary>
        private void CloseDropTeamSelection()
        {
            _mainScreen?.DropTeamWidget?.FinishSelection();
            
            if (_dropteamSelectionDialog == null)
            {
                return;
            }

            _subscribeAggregator.UnsubscribeEvent(_dropteamSelectionDialog.OnChangeDropTeam, HandleDropTeamChange);
            _subscribeAggregator.UnsubscribeEvent(_dropteamSelectionDialog.OnCloseClick, HandleCloseDropTeamSelection);
            _dropteamSelectionDialog.Close();
            _dropteamSelectionDialog = null;
        }

        /// <summary>
        /// Order matters. Setting the faction first fires the faction listener, which refreshes the
        /// progression widget. UpdateCurrentDropTeam then reads the new faction, and only then is
        /// the dialog closed.
        /// </summary>
        private void HandleDropTeamChange(object sender, GameEventSimpleArg<Faction> args)
        {
            _factionService.CurrentFaction.Value = args.Value;
            UpdateCurrentDropTeam();
            CloseDropTeamSelection();
        }
        
        private void HandleCloseDropTeamSelection(object sender, GameEventArgs args)
        {
            CloseDropTeamSelection();
        }

        private void HandleClickSettings(object sender, GameEventArgs args)
        {
            ChangeState<ScreenSettingsState>();
        }

        /// <summary>
        /// Shows the drop team stored for the current faction, so a faction change is reflected
        /// only when this is called again.
        /// </summary>
        private void UpdateCurrentDropTeam()
        {
            var player = _playerManager.PlayerState;
            var faction = _factionService.CurrentFaction.Value;
            var dropTeam = player.DropTeams.GetDropTeam(faction);
            _mainScreen.DropTeamWidget.InitializeCurrentDropTeam(player.Characters, dropTeam, _playerManager.HasActiveSubscription());
        }

        /// <summary>
        /// A listener is added on each click and OnNickChanged removes it after the first change,
        /// so each rename refreshes the player panel once.
        /// </summary>
        private void OnPlayerInfoClick(object sender, GameEventArgs args)
        {
            _changeNicknameController.ChangeNickName();
            _subscribeAggregator.ListenEvent(_changeNicknameController.OnNickChanged, OnNickChanged);
        }

        private void OnNickChanged(object sender, GameEventArgs args)
        {
            _subscribeAggregator.UnsubscribeEvent(_changeNicknameController.OnNickChanged, OnNickChanged);
            _lobbyPlayerPanel.UpdatePlayerInfo();
        }

        /// <summary>
        /// Runs as the callback of the go-to-battle sequence. A solo player starts a battle with no
        /// squad. A squad member flips their own readiness and the matching button state. A squad
        /// leader starts matchmaking once everyone is ready. A leader still waiting on members is
        /// only logged, and an unknown state throws.
        /// </summary>
        private void ToBattle()
        {
            _metaTutorialEvents.NotifyGoToBattle();
            switch (_mainScreen.BattleButtonState)
            {
                case BattleButtonState.SingleGoToBattle:
                    _goToMatchController.StartBattle(Maybe<SquadData>.None);
                    break;
                case BattleButtonState.SquadMemberIAmReady:
                    _squadManager.SetIsReadyToBattle(false);
                    _mainScreen.UpdateBattleButtonState(BattleButtonState.SquadMemberIAmNotReady);
                    break;
                case BattleButtonState.SquadMemberIAmNotReady:
                    _squadManager.SetIsReadyToBattle(true);
                    _mainScreen.UpdateBattleButtonState(BattleButtonState.SquadMemberIAmReady);
                    break;
                case BattleButtonState.SquadLeaderWaitingOthers:
                    Log.Error("Invalid state occured. Can't start matchmaking because some members isn't ready, but button available. Do nothing.");
                    break;
                case BattleButtonState.SquadLeaderStartMatchMaking:
                    _squadManager.StartMatchMaking();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A squad member who is already ready can cancel at once, without the go-to-battle
        /// sequence. Every other button state goes through the sequence, which calls ToBattle when
        /// it completes.
        /// </summary>
        private void HandleClickBattle(object sender, GameEventArgs args)
        {
            if (_mainScreen.BattleButtonState == BattleButtonState.SquadMemberIAmReady)
            {
                _squadManager.SetIsReadyToBattle(false);
                _mainScreen.UpdateBattleButtonState(BattleButtonState.SquadMemberIAmNotReady);
            }
            else
            {
                void ToBattleAction() => ToBattle();

                // Registered on the state's process aggregator so that leaving the state stops a
                // sequence still in progress.
                _processAggregator.RegisterIEnumerateProcessor(_goToBattleSequenceExecutor.StartProcess(ToBattleAction));
            }
        }

        private void UpdateGoToBattleButtonHighlight()
        {
            _mainScreen.SetReadyButtonAttention(_contentHighlight.GoToBattleAttention.Value);
        }

        private void UpdateSquadWidgetHighlight()
        {
            _mainScreen.SquadWidget.SetHighlight(_contentHighlight.SquadsAttention.Value);
        }

        /// <summary>
        /// Removes only the two main-screen listeners added in CreateMainScreen. The other
        /// main-screen listeners are dropped by the aggregator-wide Unsubscribe in CustomExit.
        /// </summary>
        private void CloseDialog()
        {
            if (_mainScreen == null)
            {
                return;
            }

            _mainScreen.SetActive(false);

            _subscribeAggregator.UnsubscribeEvent(_mainScreen.DropTeamWidget.OnChangeRequest, HandleChangeDropTeamRequest);
            _subscribeAggregator.UnsubscribeEvent(_mainScreen.OnClickBattle, HandleClickBattle);
            _mainScreen = null;
        }
        
        /// <summary>
        /// Both conditions must hold: the player config must list at least one weekly calendar, and
        /// the calendar content must be unlocked. An empty list returns false before the lock is
        /// checked.
        /// </summary>
        private bool IsCalendarAvailable()
        {
            if (_playerManager.PlayerState.Config.Value.WeeklyCalendars.IsEmpty())
            {
                return false;
            }

            return _lockedContent.IsUnlocked(LockableContent.WeeklyCalendar);
        }
    }
}
