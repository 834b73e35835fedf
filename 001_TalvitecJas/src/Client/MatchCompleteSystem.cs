/*
 * Runs the client's post-match flow. When a match ends for any reason other than an exit request,
 * it snapshots quest and faction progress, applies the match transaction to the player state, and
 * starts a coroutine. That coroutine waits behind a throbber, sends finish analytics, and then
 * leads the player through the title screen, an optional division-change and division-reward
 * screen, and the results screen. The results screen is filled from the end-game statistics: team
 * scores, weighted player scores, an MVP with per-category highlights, quest progress, league
 * division and faction experience. Its buttons either exit at once or run a claim process that
 * claims collectable quests and waits for the reward screens before exiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cinemachine;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Quests;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.BattleHud;
using Talvitec.Jas.Client.UI.EndMatch;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Leagues;
using Talvitec.Jas.Client.UI.RewardPopUps;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model.MetaGame;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using ILog = Talvitec.Jas.Shared.Logging.ILog;
using PlayerDivision = Talvitec.Jas.Meta.Model.Leagues.LeaguesPlayerTrait.PlayerDivision;
using Task = System.Threading.Tasks.Task;
using Talvitec.Jas.Meta.Model.Commands;

namespace Talvitec.Jas.Client
{
	/// <summary>
	/// Implements the match-complete hook and Entitas teardown; teardown stops this system's
	/// coroutines and closes any screen it opened.
	/// </summary>
	public sealed class MatchCompleteSystem : IMatchCompleteSystem, Entitas.ITearDownSystem
	{
        private static readonly ILog Log = LogManager.CreateLog<MatchCompleteSystem>();

        /// <summary>
        /// Holds listeners for every screen opened during the flow, including the title screen's
        /// Next button; they are released only in TearDown.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        private readonly SubscribeAggregator _titleScreenSubscriber = new SubscribeAggregator();

        private readonly IAnalyticsClient _analytics;
        private readonly Contexts _contexts;
        private readonly IFinishGameService _finishGameService;
        private readonly IMatchResultsSettingsProvider _matchResultsSettingsProvider;
        private readonly IGuiManager _guiManager;
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly IProcessAggregator _processAggregator;
        private readonly RewardScreensQueue _rewardScreensQueue;
        private readonly LevelUpController _levelUpController;

        /// <summary>
        /// Cleared and rebuilt each time the results screen is built, so repeated builds do not
        /// duplicate rows.
        /// </summary>
        private readonly List<ModelPlayerStatistics> _playersStats = new List<ModelPlayerStatistics>();
        private readonly List<ModelPlayerStatistics> _bestPlayers = new List<ModelPlayerStatistics>();
        private readonly ChangedQuestsTracker _changedQuestsTracker;

        private GuiControllerMatchResultsScreen _matchResultsScreenDialog;
        private IEndMatchScreenController _endMatchTitleScreen;
        private Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team _myTeam;
        private EndGameResult _gameResult;
        private ModelPlayerStatistics _mvp;
        private GuiControllerEmpty _throbberWidget;
        /// <summary>
        /// Starts empty, so the claim-all button and ClaimAllProcess see no quests until
        /// FillCompletedQuests has run.
        /// </summary>
        private PlayerQuest[] _completedQuests = Array.Empty<PlayerQuest>();
        /// <summary>
        /// Non-null while a claim process runs, which lets repeated button clicks register it only
        /// once; it is reset to null after Exit is called.
        /// </summary>
        private ICoroutineProcessor _claimRewardsProcess;
        private ProgressBeforeBattle _progressBeforeBattle;

        /// <summary>
        /// Faction progress captured before the match transaction is applied, so the progress
        /// widget can animate from the old values to the new ones. Level is stored one higher than
        /// the model's level.
        /// </summary>
        private readonly struct ProgressBeforeBattle
        {
            public readonly int Level;
            public readonly int Exp;
            public readonly float Progress;

            public ProgressBeforeBattle(int level, int exp, float progress)
            {
                Level = level;
                Exp = exp;
                Progress = progress;
            }
        }

        public MatchCompleteSystem(Contexts contexts, IFinishGameService finishGameService,
            IProcessAggregatorsFactory processAggregatorsFactory, IMatchResultsSettingsProvider matchResultsSettingsProvider,
            IGuiManager guiManager, IPlayerManagerHighLevel playerManager, IAnalyticsClient analyticsClient,
            RewardScreensQueue rewardScreensQueue, LevelUpController levelUpController)
        {
            // Coroutines registered here are stopped by UnInit in TearDown.
            _processAggregator = processAggregatorsFactory.Create();
            _finishGameService = finishGameService;
            _matchResultsSettingsProvider = matchResultsSettingsProvider;
            _guiManager = guiManager;
            _playerManager = playerManager;
            _analytics = analyticsClient;
            _rewardScreensQueue = rewardScreensQueue;
            _levelUpController = levelUpController;
            _contexts = contexts;
            _changedQuestsTracker = new ChangedQuestsTracker(_playerManager);
        }

        /// <summary>
        /// Analytics are flushed even on an exit request, but that case records no result and opens
        /// no screens.
        /// </summary>
        public void MatchComplete(EndGameResult result)
        {
            _analytics.Flush();

            if (result.Reason == FinishMatchReason.ExitRequest)
                return;

            // The local player's server-side actor gives the team that counts as "mine" for
            // scores, winner flags and player rows.
            var serverPlayer = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            _gameResult = result;
            _myTeam = serverPlayer.team.value;
            _processAggregator.RegisterIEnumerateProcessor(LoadingDialog());
        }

        /// <summary>
        /// Coroutines are stopped before listeners and screens go away, so no running step reacts
        /// to a closed screen. The fields are nulled so a second teardown does not close anything
        /// twice.
        /// </summary>
        public void TearDown()
        {
            _processAggregator.UnInit();
            _subscribeAggregator.Unsubscribe();
            _titleScreenSubscriber.Unsubscribe();

            if (_matchResultsScreenDialog != null)
            {
                _matchResultsScreenDialog.Close();
                _matchResultsScreenDialog = null;
            }

            CloseTitleScreen();
        }

        /// <summary>
        /// Tolerates a missing title screen through the null-conditional close.
        /// </summary>
        private void CloseTitleScreen()
        {
            _titleScreenSubscriber.Unsubscribe();
            _endMatchTitleScreen?.Close();
            _endMatchTitleScreen = null;
        }

        /// <summary>
        /// Quests, faction progress and the division are captured before Apply updates the player
        /// state, because the later screens compare against these snapshots. The tutorial skips
        /// Apply by using an already-completed task.
        /// </summary>
        private IEnumerator LoadingDialog()
        {
            _changedQuestsTracker.SaveCurrentQuests();
            SaveProgressBeforeBattle();
            var isTutorial = _contexts.server.game.gameMode == GameMode.Tutorial;
            var playerLeagueBeforeMatchResults = _playerManager.PlayerState.Leagues.Division;

            var applyMatchResultTask = isTutorial
                ? Task.CompletedTask
                : _playerManager.Apply(new TransactionId(_contexts.server.game.id.Value), true);
            // WaitMatchResults is an IEnumerable rather than an IEnumerator, so it is walked here
            // and each wait it yields is passed on to the coroutine processor.
            foreach (var unused in WaitMatchResults(applyMatchResultTask, playerLeagueBeforeMatchResults))
            {
                yield return unused;
            }

            // A player who sent a leave request gets no screens. While their battle count is at or
            // below the configured bots-only count (0 when unset), their collectable quests are
            // claimed without reward screens. For example, with BotsOnlyBattles 3, a count of 2
            // claims the quests and a count of 4 exits without claiming.
            if (IsLeaveGameRequestWasSend())
            {
                FillCompletedQuests();
                var battlesCount = _playerManager.PlayerState.BattlesCount;
                var botOnlyBattles = _playerManager.PlayerState.Config.Value.Tutorial.BotsOnlyBattles.GetOrElse(0);
                if (battlesCount <= botOnlyBattles)
                {
                    yield return ClaimAllQuestsWithoutRewardsScreens();
                }

                // Called directly with null arguments, which the handler ignores.
                HandleExitWithoutClaim(this, null);
                yield break;
            }

            WindowManager.GetWindowInstance<BattleHudWindow>().Close();
            var toMatchStats = false;
            _endMatchTitleScreen = CreateScreen(isTutorial);
            _endMatchTitleScreen.SetResult(_gameResult.GameResult);
            _endMatchTitleScreen.StartAnimation();
            // The closure sets a flag that the loop below polls once per frame; the listener stays
            // registered until TearDown.
            _subscribeAggregator.ListenEvent(_endMatchTitleScreen.OnClickNext, delegate { toMatchStats = true; });

            while (!toMatchStats)
            {
                yield return null;
            }

            // The tutorial skips the results screen and goes straight to the claim process, which
            // ends with Exit; the title screen is left open here.
            if (isTutorial)
            {
                HandleClickClaimAll(this, null);
                yield break;
            }

            CloseTitleScreen();

            // Read again after Apply has completed, so it can be compared with the division read
            // before the match.
            var playerLeagueAfterMatchResults = _playerManager.PlayerState.Leagues.Division;
            ShowMatchResults(playerLeagueBeforeMatchResults, playerLeagueAfterMatchResults);
        }

        /// <summary>
        /// Takes the faction of the team the player dropped with. For example, a model level of 4
        /// is stored as 5, together with the current total exp and the fraction toward the next
        /// level.
        /// </summary>
        private void SaveProgressBeforeBattle()
        {
            var account = _playerManager.PlayerState.AccountProgression;
            var faction = GameRoomInfo.DropTeam.Faction;
            var factionProgression = account.Factions[faction];
            var level = factionProgression.Level + 1;
            var exp = factionProgression.TotalExp;
            var progress = factionProgression.ProgressToNextLevel();
            _progressBeforeBattle = new ProgressBeforeBattle(level, exp, progress);
        }

        /// <summary>
        /// A missing client entity for the local player counts as no leave request.
        /// </summary>
        private bool IsLeaveGameRequestWasSend()
        {
            var localPlayer = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);
            return localPlayer != null && localPlayer.isLeaveGameRequest;
        }

        /// <summary>
        /// Both screens share the same options and resource context; only the controller type and
        /// the GUI map entry differ.
        /// </summary>
        private IEndMatchScreenController CreateScreen(bool isTutorial)
        {
            if (isTutorial)
            {
                return _guiManager.CreateDialog<GuiControllerTutorialEndMatchScreen, GuiComponentedView, ModelsComponentContainer>(GuiMap.TutorialEndMatchTitleScreen,
                    ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
            }

            return _guiManager.CreateDialog<GuiControllerEndMatchTitleScreen, GuiComponentedView, ModelsComponentContainer>(GuiMap.EndMatchTitleScreen,
                ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
        }

        /// <summary>
        /// Only division ids are compared, so when the mapped ids are equal the division screen is
        /// skipped and the results screen opens directly.
        /// </summary>
        private void ShowMatchResults(Maybe<PlayerDivision> playerLeagueBeforeMatchResults, Maybe<PlayerDivision> playerLeagueAfterMatchResults)
        {
            var divisionIdBefore = playerLeagueBeforeMatchResults.Map(playerDivision => playerDivision.Division.DivisionId);
            var divisionIdAfter = playerLeagueAfterMatchResults.Map(playerDivision => playerDivision.Division.DivisionId);
            
            if(divisionIdBefore == divisionIdAfter)
            {
                ShowPlayerPostBattleScreen();
                return;
            }

            playerLeagueAfterMatchResults.TryGet(out var currentPlayerDivision);
            ShowPlayerDivisionChange(playerLeagueBeforeMatchResults, currentPlayerDivision);
        }

        private void ShowPlayerDivisionChange(Maybe<PlayerDivision> playerLeagueBeforeMatchResults, PlayerDivision currentPlayerDivision)
        {
            var divisionChangedScreen = _guiManager.CreateDialog<GuiLeaguesDivisionChangedScreen>(GuiMap.Leagues.DivisionChangedScreen);
            // It is a promotion when there was no previous division or the index rose; an
            // unchanged or lower index is shown as maintaining the league. For example, index 2 to
            // 3 is a promotion, and 3 to 2 is shown as maintaining.
            var changeKind = !playerLeagueBeforeMatchResults.TryGet(out var previousPlayerDivision) || currentPlayerDivision.Division.DivisionIndex > previousPlayerDivision.Division.DivisionIndex
                ? LeaguesDivisionChangeKind.Promotion
                : LeaguesDivisionChangeKind.MaintainLeague;
            // A reward is shown only for a promotion into an index above 0, with a known previous
            // division, whose max division is higher than before. For example, with a previous max
            // of 3, climbing back from 2 to 3 leaves the max at 3, so no reward is shown.
            var isAchieveDivisionFirstTime =
                changeKind == LeaguesDivisionChangeKind.Promotion &&
                currentPlayerDivision.Division.DivisionIndex > 0 &&
                playerLeagueBeforeMatchResults.HasValue &&
                previousPlayerDivision.MaxDivision.DivisionIndex < currentPlayerDivision.MaxDivision.DivisionIndex;

            divisionChangedScreen.SetDivision(currentPlayerDivision.Division);
            divisionChangedScreen.SetChangeKind(changeKind);
            // Next closes the division screen and continues to the division rewards or straight to
            // the results screen.
            _subscribeAggregator.ListenEvent(divisionChangedScreen.OnNextButtonPressed, delegate
            {
                divisionChangedScreen.Close();
                
                if (isAchieveDivisionFirstTime)
                {
                    ShowRewardsScreen(currentPlayerDivision.Division);
                }
                else
                {
                    ShowPlayerPostBattleScreen();
                }
            });
        }

        /// <summary>
        /// Displays the division's rewards container with the leagues award title; pressing claim
        /// closes the popup and continues to the results screen.
        /// </summary>
        private void ShowRewardsScreen(LeaguesDivision division)
        {
            var options = new RewardScreenViewOptions(Maybe.Some("battleResourcesContext"), Maybe.Some("leagues_and_divisions_division_award_title"), Maybe.None<string>());
            var rewardsDialog = RewardsPopup.ShowRewardsPopup(_guiManager, division.RewardsContainer, options);
            _subscribeAggregator.ListenEvent(rewardsDialog.OnClaim, delegate
            {
                rewardsDialog.Close();
                ShowPlayerPostBattleScreen();
            });
        }

        /// <summary>
        /// Builds and fills the results screen. The order matters: scores and player models need
        /// _myTeam and _gameResult, both set in MatchComplete.
        /// </summary>
        private void ShowPlayerPostBattleScreen()
        {
            _matchResultsScreenDialog =
                _guiManager.CreateDialog<GuiControllerMatchResultsScreen, GuiComponentedView, ModelsComponentContainer>(GuiMap.MatchResultsScreen,
                    ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
            UpdateTeamScores();
            var gameComponent = _contexts.client.game;
            var gameMode = GameMode.Parse(gameComponent.gameMode);
            _matchResultsScreenDialog.SetGameMode(gameMode, gameComponent.map);
            _matchResultsScreenDialog.SetMatchResult(_gameResult.GameResult);
            // The duration comes from the server game entity's time since start.
            var gameTime = _contexts.server.gameEntity.gameTime.timeFromStart.value;
            _matchResultsScreenDialog.SetGameDuration(gameTime);
            _playersStats.Clear();
            _bestPlayers.Clear();

            FillPlayerStatsModels();
            FindBestPlayers();
            // In team deathmatch the player list is not highlighted, though the highlight players
            // are still passed in.
            var canHighlight = gameMode != GameMode.TeamDeathMatch;

            _matchResultsScreenDialog.AddPlayers(_playersStats, canHighlight);
            _matchResultsScreenDialog.AddHighlightPlayers(_bestPlayers, _mvp);
            // Read again after Apply, so the claim-all button reflects quests that became
            // collectable in this match.
            FillCompletedQuests();
            var questsComparer = new QuestsComparerBySubscription(_playerManager);
            // Progress is measured against the snapshot taken when LoadingDialog started, and
            // quests are ordered with the subscription-based comparer.
            var trackedQuests = _changedQuestsTracker.TrackProgress();
            var ordered = trackedQuests.Select(changedQuest => changedQuest.Quest).OrderBy(quest => quest, questsComparer);
            _matchResultsScreenDialog.Quests.FillQuests(ordered);
            _matchResultsScreenDialog.Quests.FillNewProgressForQuests(trackedQuests);

            var playerState = _playerManager.PlayerState;

            // The division is shown only when leagues are enabled and the player has a division.
            if (playerState.Leagues.IsEnabled)
            {
                if (playerState.Leagues.Division.TryGet(out var division))
                {
                    _matchResultsScreenDialog.Leagues.SetDivision(division);
                }
            }

            _matchResultsScreenDialog.SetClaimAllActive(_completedQuests.Any());

            // Going straight to the next battle is disabled while a squad go-to-battle request
            // exists.
            var squad = GameRoomInfo.SquadGoToBattleRequest.HasValue;
            _matchResultsScreenDialog.SetToNextBattleAvailable(squad == false);

            InitializeAfterBattleProgressWidget();

            // Main menu and next battle both run the claim process; exit-without-claim calls Exit
            // directly.
            _subscribeAggregator.ListenEvent(_matchResultsScreenDialog.OnClickMainMenu, HandleClickClaimAll);
            _subscribeAggregator.ListenEvent(_matchResultsScreenDialog.OnClickExitWithoutClaim, HandleExitWithoutClaim);
            _subscribeAggregator.ListenEvent(_matchResultsScreenDialog.OnClickToNextBattle, HandleClickToNextBattle);
        }

        /// <summary>
        /// Uses the pre-battle level, which is one-based. The new bar value is (TotalExp - start) /
        /// (end - start), clamped to 0..1, where start and end are the GetNextOrMax thresholds for
        /// prevLevel-2 and prevLevel-1. For example, with start 1000 and end 1500, a total of 1200
        /// gives 0.4 and 1700 gives 1. Equal thresholds give 1 and avoid a division by zero.
        /// </summary>
        private void InitializeAfterBattleProgressWidget()
        {
            var widget = _matchResultsScreenDialog.AfterBattleProgressWidget;
            var account = _playerManager.PlayerState.AccountProgression;
            var expAmount = _playerManager.PlayerState.Config.Value.TypedSettings.FactionExpForPlayedGame;
            var faction = GameRoomInfo.DropTeam.Faction;
            var factionProgression = account.Factions[faction];
            var prevLevel = _progressBeforeBattle.Level;
            var desc = factionProgression.Description;
            // The entry index is clamped to the last entry. For example, with 10 entries and
            // prevLevel 12, entry 9 is used.
            var nextLevelReward = desc.Entries[Mathf.Min(prevLevel, desc.Entries.Count - 1)].Rewards;
            var exp = _progressBeforeBattle.Exp;
            var start = desc.GetNextOrMax(prevLevel - 2).Exp;
            var end = desc.GetNextOrMax(prevLevel - 1).Exp;
            var next = end == start ? 1f : Mathf.Clamp01((factionProgression.TotalExp - start) * 1f / (end - start));

            // The widget starts from the pre-battle exp and fraction and animates to the new
            // fraction, with end as the total.
            widget.InitFaction(faction, currentProgress: exp, totalProgress: end, progress: _progressBeforeBattle.Progress, newProgress: next, level: prevLevel);
            widget.SetExpAmount(expAmount);
            widget.SetNextLevelRewards(nextLevelReward);
        }

        /// <summary>
        /// Only teams A and B are mapped; any other team is logged and both scores are left unset.
        /// </summary>
        private void UpdateTeamScores()
        {
            var teamAScore = GetTeamScores(Shared.CoreGameplay.Ecs.Features.Teams.Team.A);
            var teamBScore = GetTeamScores(Shared.CoreGameplay.Ecs.Features.Teams.Team.B);
            
            if (_myTeam == Shared.CoreGameplay.Ecs.Features.Teams.Team.A)
            {
                _matchResultsScreenDialog.SetMyTeamScore(teamAScore);
                _matchResultsScreenDialog.SetEnemyTeamScore(teamBScore);
            }
            else if (_myTeam == Shared.CoreGameplay.Ecs.Features.Teams.Team.B)
            {
                _matchResultsScreenDialog.SetMyTeamScore(teamBScore);
                _matchResultsScreenDialog.SetEnemyTeamScore(teamAScore);
            }
            else
            {
                Log.Error($"{this}. My team: {_myTeam}. Not implemented");
            }
        }

        /// <summary>
        /// Beacon rush state is checked before team deathmatch state, and beacon rush points are
        /// cast to int. When neither state is present, or the team is not A or B, the error is
        /// logged and 0 is returned.
        /// </summary>
        private int GetTeamScores(Shared.CoreGameplay.Ecs.Features.Teams.Team team)
        {
            var gameEntity = _contexts.server.gameEntity;
            if (gameEntity.hasBeaconRushGameState)
            {
                var gameState = gameEntity.beaconRushGameState;
                if (team == Shared.CoreGameplay.Ecs.Features.Teams.Team.A)
                {
                    return (int) gameState.teamAPoints;
                }
                else if (team == Shared.CoreGameplay.Ecs.Features.Teams.Team.B)
                {
                    return (int) gameState.teamBPoints;
                }
            }

            if (gameEntity.hasTdmGameState)
            {
                var gameState = gameEntity.tdmGameState;
                if (team == Shared.CoreGameplay.Ecs.Features.Teams.Team.A)
                {
                    return gameState.teamAPoints;
                }
                else if (team == Shared.CoreGameplay.Ecs.Features.Teams.Team.B)
                {
                    return gameState.teamBPoints;
                }
            }

            Log.Error($"Can't find score for team {team}!");
            return 0;
        }

        /// <summary>
        /// The flag is set even when a claim process is already running, since the guard in
        /// HandleClickClaimAll comes after this line.
        /// </summary>
        private void HandleClickToNextBattle(object sender, GameEventArgs args)
        {
            _finishGameService.OneMoreGameRequested = true;
            HandleClickClaimAll(sender, args);
        }

        /// <summary>
        /// Polls every 0.25 seconds and creates the throbber only if the task is still incomplete
        /// on the first check. It then sends the change in league marks, with a missing division
        /// counting as 0. For example, 120 marks before and 135 after gives 15. Analytics are sent
        /// in the tutorial too, where the task is already complete.
        /// </summary>
        private IEnumerable WaitMatchResults(IAsyncResult applyMatchResultTask, Maybe<PlayerDivision> playerLeagueBefore)
        {
            // One wait object is reused for every poll.
            var wait = new CoroutineSystemWaitForSeconds(TimeSpan.FromSeconds(0.25f).TotalSeconds);

            while (!applyMatchResultTask.IsCompleted)
            {
                if (_throbberWidget == null)
                {
                    _throbberWidget = _guiManager.CreateDialog<GuiControllerEmpty, GuiComponentedView, ModelsComponentContainer>(GuiMap.ThrobberDialog, ShowDialogOptions.ErrorOption, "commonUiResourceContext");
                }
                yield return wait;
            }

            var playerLeagueAfter = _playerManager.PlayerState.Leagues.Division;
            var prevMarks = playerLeagueBefore.Map(static leagues => leagues.LeaguesMarks).GetOrElse(0);
            var newMarks = playerLeagueAfter.Map(static leagues => leagues.LeaguesMarks).GetOrElse(0);
            var marks = newMarks - prevMarks;
            GameFinishAnalytics.Send(_analytics, _contexts, _gameResult, marks);
            _throbberWidget?.Close();
        }

        private void HandleExitWithoutClaim(object sender, GameEventArgs args)
        {
            _finishGameService.Exit();
        }

        /// <summary>
        /// Ignores clicks while a claim process is running, so quests are not claimed twice.
        /// </summary>
        private void HandleClickClaimAll(object sender, GameEventArgs args)
        {
            if (_claimRewardsProcess != null)
            {
                return;
            }

            _claimRewardsProcess = _processAggregator.RegisterIEnumerateProcessor(ClaimAllProcess());
        }

        /// <summary>
        /// The claim command runs first, then each quest in the earlier snapshot whose subscription
        /// allows claiming queues its reward screen. Level-up rewards are tried next, and Exit is
        /// called only once both the level-up rewards and the reward queue have finished.
        /// </summary>
        private IEnumerator ClaimAllProcess()
        {
            if (_completedQuests.Length > 0)
            {
                yield return ClaimAllQuestsWithoutRewardsScreens();
                foreach (PlayerQuest completedQuest in _completedQuests)
                {
                    //1) The player can actually have more than one completed quest for the same subscription;
                    //2) Subscription can renew while the player is in battle.
                    if (_playerManager.CanClaimQuestBySubscription(completedQuest))
                    {
                        _rewardScreensQueue.ShowRewards(completedQuest.Description.Rewards);
                    }
                }
            }

            _levelUpController.TryShowRewards();

            while (_levelUpController.IsLevelUpRewardsInProgress || _rewardScreensQueue.HasScreensInQueue)
            {
                yield return null;
            }
            
            _finishGameService.Exit();
            _claimRewardsProcess = null;
        }

        /// <summary>
        /// Claims every collectable quest in one command and waits a frame at a time for it to
        /// complete; the task's outcome is not inspected.
        /// </summary>
        private IEnumerator ClaimAllQuestsWithoutRewardsScreens()
        {
            var questsManager = _playerManager.PlayerState.QuestsManager;
            
            // The ids are collected before the command is built, so it claims the quests that are
            // completed at this moment.
            var quests = questsManager.Quests.All().Where(quest => quest.State == QuestState.CanCollect)
                .Select(quest => quest.Description.Id).ToArray();

            var applyTask = _playerManager.ExecuteCommand(new ClaimQuestRewardCommand(quests));

            while (!applyTask.IsCompleted)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Replaces the snapshot of quests in the CanCollect state.
        /// </summary>
        private void FillCompletedQuests()
        {
            var questsManager = _playerManager.PlayerState.QuestsManager;
            _completedQuests = questsManager.Quests.All()
                .Where(quest => quest.State == QuestState.CanCollect)
                .ToArray();
        }

        /// <summary>
        /// Each player row gets its weighted score, a local flag, a same-team flag and a winner
        /// flag.
        /// </summary>
        private void FillPlayerStatsModels()
        {
            foreach (var stats in _gameResult.PlayerStatistics)
            {
                var team = stats.Team;
                var local = CharacterUtils.IsLocalCharacter(_contexts, stats.ActorId);
                var scores = GetScores(stats);
                var model = new ModelPlayerStatistics(stats, scores, local, team == _myTeam, IsWinnerTeam(team));
                _playersStats.Add(model);
            }
        }

        /// <summary>
        /// The highest score becomes MVP (First needs at least one player). Then, in each round,
        /// the remaining players are ranked by their best remaining category score, with ties
        /// broken by total score and then winner team. The winner takes that category, and both the
        /// player and the category are removed. With four categories, at most four players are
        /// highlighted; with three non-MVP players, one category is left unassigned.
        /// </summary>
        private void FindBestPlayers()
        {
            _mvp = _playersStats.OrderByDescending(x => x.Score).First();
            _mvp.IsMvp = true;
            _mvp.TitleCharacter = FindMvpBestCharacter();
            var list = _playersStats.Where(x => x.IsMvp == false).ToList();
            var categories = new HashSet<StatisticType> {StatisticType.Assist, StatisticType.Capture, StatisticType.Damage, StatisticType.Kill};

            while (categories.Count > 0 && list.Count > 0)
            {
                var best = list
                    .Select(x => HighlightCandidateModel.BuildCandidate(x, categories, _matchResultsSettingsProvider))
                    .OrderByDescending(x => x.CategoryScore)
                    .ThenByDescending(x => x.Statistics.Score)
                    .ThenByDescending(x => x.Statistics.IsWinnerTeam)
                    .First();
                var category = best.BestCategory;
                best.Statistics.TitleCategory = Maybe.Some(category);
                best.Statistics.FindBestCharacterInTitleCategory();
                categories.Remove(category);
                list.Remove(best.Statistics);
                _bestPlayers.Add(best.Statistics);
            }
        }

        /// <summary>
        /// Adds up the MVP's stats per character, weighted by stat score, and switches the leader
        /// whenever a character's running total exceeds the leader's, so a tie keeps the earlier
        /// leader. It falls back to Brawler when there are no character stats.
        /// </summary>
        private BlueprintId FindMvpBestCharacter()
        {
            BlueprintId bestCharacter = null;
            var characterMaxStats = new Dictionary<BlueprintId, float>();

            foreach (var (statsType, stats) in _mvp.GameResults.Stats)
            {
                var weight = _matchResultsSettingsProvider.GetStatScoreValue(statsType);
                
                foreach (var (key, value) in stats.CharacterStats)
                {
                    // Seeds zero so the += below has an entry to add to.
                    characterMaxStats.TryAdd(key, 0);
                    
                    var characterStatValue = value * weight;
                    characterMaxStats[key] += characterStatValue;
                    if (bestCharacter == null || characterMaxStats[key] > characterMaxStats[bestCharacter])
                    {
                        bestCharacter = key;
                    }
                }
            }
            
            return bestCharacter ?? CharacterConsts.Brawler;
        }

        /// <summary>
        /// A draw has no winner team. For example, on a defeat the other team counts as the winner.
        /// Any other result value throws.
        /// </summary>
        private bool IsWinnerTeam(Shared.CoreGameplay.Ecs.Features.Teams.Team team)
        {
            var isLocalTeam = team == _myTeam;

            return _gameResult.GameResult switch
            {
                MatchResult.Win => isLocalTeam,
                MatchResult.Defeat => isLocalTeam == false,
                MatchResult.Draw => false,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Weighted sum of each stat's total, truncated to int once at the end. For example, 3
        /// kills at weight 100 plus 250 damage at weight 0.5 gives 425.
        /// </summary>
        private int GetScores(PlayerGameResults stats)
        {
            return (int) stats.Stats.Sum(kvp => kvp.Value.Total * _matchResultsSettingsProvider.GetStatScoreValue(kvp.Key));
        }
    }
}
