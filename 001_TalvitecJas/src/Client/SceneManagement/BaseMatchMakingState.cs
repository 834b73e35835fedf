/*
 * Runs the client's matchmaking screen. On enter it shows a ranked or unranked waiting screen and
 * registers one coroutine. That coroutine either fakes a match after a fixed wait, for early
 * bots-only battles, or asks the matchmaking service for a game using the player's data and region
 * pings. A found game is written into GameRoomInfo and announced through OnBattleRedirect, which
 * subclasses turn into a scene change; a back press cancels the request and defers to
 * HandleExitRequested. The entry time is shared by the cancel and finish analytics events as the
 * base of wait_time, and exit closes the dialogs, uninitialises the process aggregator and drops
 * the Subscriber subscriptions.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.Interfaces;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.DisconnectDialog;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Leagues;
using Talvitec.Jas.Client.UI.WaitingPlayersScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;
using ILog = Talvitec.Jas.Shared.Logging.ILog;
using LogManager = Talvitec.Jas.Shared.Logging.LogManager;
using GameId = Talvitec.Jas.Shared.Model.GameId;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace Talvitec.Jas.Client.SceneManagement
{
    /// <summary>
    /// Subclasses supply ResourceContext for the GUI resources and HandleExitRequested for what a
    /// cancel leads to; they also subscribe to OnBattleRedirect to leave the state once a game is
    /// found.
    /// </summary>
    public abstract class BaseMatchMakingState : BaseApplicationState
    {
        private static readonly ILog Log = LogManager.CreateLog<BaseMatchMakingState>();
        /// <summary>
        /// Filled by Zenject field injection after construction, so it is null inside the
        /// constructor and is first used in CustomEnter.
        /// </summary>
        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager = null!;
        [Inject]
        private readonly IAnalyticsClient _analyticsClient = null!;
        
        private readonly IGuiManager _guiManager;
        private readonly IProcessAggregator _processAggregator;
        private readonly IMatchMakingService _matchMakingService;
        private readonly IRecentTeammatesProvider _recentTeammatesProvider;
        private readonly IGeoRegionResolver _geoRegionResolver;
        /// <summary>
        /// Carries the map name and is raised only after GameRoomInfo holds the matched server,
        /// room, mode and scenarios, so handlers may read them.
        /// </summary>
        public GameEvent<GameEventSimpleArg<string>> OnBattleRedirect { get; } = new GameEvent<GameEventSimpleArg<string>>();
        private IGuiViewController? _waitPlayersScreen;
        /// <summary>
        /// Created by whichever matchmaking coroutine runs; CancelMatching cancels it only if it
        /// already exists.
        /// </summary>
        private CancellationTokenSource? _cancelMatchMaking;
        /// <summary>
        /// Real time since startup at entry, unaffected by time scale; wait_time in the cancel and
        /// finish events is the rounded difference to it.
        /// </summary>
        private float _enterTime;
        private GuiControllerDisconnectDialog? _disconnectDialog;
        protected readonly SubscribeAggregator Subscriber;
        protected readonly ILoadingState LoadingState;
        protected abstract string ResourceContext { get; }

        protected BaseMatchMakingState(ApplicationBlackboard blackboard, ILoadingState loadingState, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
            LoadingState = loadingState;
            _guiManager = blackboard.Main.GuiManager;
            // Each state instance gets its own process aggregator, which runs the matchmaking
            // coroutine and is uninitialised on exit.
            _processAggregator = blackboard.Main.ProcessAggregatorsFactory.Create();
            Subscriber = new SubscribeAggregator();
            _matchMakingService = blackboard.Main.MatchMakingService;
            _recentTeammatesProvider = blackboard.Main.Di.Resolve<IRecentTeammatesProvider>();
            _geoRegionResolver = blackboard.Main.Di.Resolve<IGeoRegionResolver>();
        }

        protected override void CustomEnter()
        {
            // Stamped first so that wait_time also covers the screen setup.
            _enterTime = Time.realtimeSinceStartup;
            base.CustomEnter();
            CreateWaitScreen();
            var playerState = _playerManager.PlayerState;
            var config = playerState.Config.Value;
            var battlesCount = playerState.BattlesCount;
            // Bots-only battles apply while the configured count is set and not yet reached. With
            // a value of 3, a player with 2 battles gets the fake match and one with 3 goes to
            // real matchmaking; with no value, every player goes to real matchmaking.
            if (config.Tutorial.BotsOnlyBattles.TryGet(out var zeroBattleNumberOfNoBotsBattle) && battlesCount < zeroBattleNumberOfNoBotsBattle)
            {
                _processAggregator.RegisterIEnumerateProcessor(FakeMatchMakingProcess(playerState, config));
            }
            else
            {
                _processAggregator.RegisterIEnumerateProcessor(MatchMakingProcess());
            }
            TrackMatchMakingStart();
        }

        protected override void CustomExit()
        {
            base.CustomExit();
            // Both dialogs are closed through the ref helper, which also clears the fields so a
            // later exit or re-entry finds them null.
            CloseDialog(ref _waitPlayersScreen);
            CloseDialog(ref _disconnectDialog);
            _processAggregator.UnInit();
            Subscriber.Unsubscribe();
            // Called on every exit, whether the state is left through a match or a cancel.
            _matchMakingService.SwitchMatchingToMatchMakingService();
        }

        private void CreateWaitScreen()
        {
            var player = GetPlayer();
            // A player with a league division gets the ranked waiting screen showing that
            // division, otherwise the plain one; both route the back button to CancelMatching.
            if (player.Leagues.Division.TryGet(out var playerDivision))
            {
                _waitPlayersScreen = CreateRankedMatchMakingScreen(playerDivision);
            }
            else
            {
                _waitPlayersScreen = CreateNotRankedMatchMakingScreen();
            }
        }

        /// <summary>
        /// Called after a back-button cancel; each subclass decides which state follows.
        /// </summary>
        protected abstract void HandleExitRequested();

        private IGuiViewController CreateNotRankedMatchMakingScreen()
        {
            var screen = _guiManager.Create<GuiControllerWaitingPlayersScreen>(GuiMap.WaitScreen, ResourceContext);
            Subscriber.ListenEvent(screen.OnBackButtonPressed, CancelMatching);
            return screen;
        }

        private IGuiViewController CreateRankedMatchMakingScreen(LeaguesPlayerTrait.PlayerDivision playerDivision)
        {
            var screen = _guiManager.Create<GuiLeaguesWaitPlayerInMatchMakingScreen>(GuiMap.Leagues.WaitMatchMakingScreen, ResourceContext);
            Subscriber.ListenEvent(screen.OnBackButtonPressed, CancelMatching);
            screen.SetDivision(playerDivision);
            return screen;
        }

        private void CancelMatching(object sender, GameEventArgs args)
        {
            Log.Info("Player cancel match making.");
            // The token source is null until a matchmaking coroutine has created it, hence the
            // null-conditional call.
            _cancelMatchMaking?.Cancel();
            // Rounded to whole seconds, so 12.6 seconds of waiting is reported as 13.
            var waitTimeSeconds = Mathf.RoundToInt(Time.realtimeSinceStartup - _enterTime);
            _analyticsClient.CreateEvent("matchmaking_cancel").Set("wait_time", waitTimeSeconds).Complete();
            HandleExitRequested();
        }

        /// <summary>
        /// Waits the configured bots-only wait time, one frame at a time. It then builds a
        /// simulated match locally, without contacting the matchmaking service, and hands it on
        /// with firstBattlesSimulation set.
        /// </summary>
        private IEnumerator FakeMatchMakingProcess(JasPlayer player, JasGameConfig config)
        {
            _cancelMatchMaking = new CancellationTokenSource();
            var waitTime = Stopwatch.StartNew();
            while (waitTime.Elapsed <= config.Tutorial.BotsOnlyBattlesMmWaitTime)
                yield return null;
            // A 16-byte GUID encodes to 24 Base64 characters ending in '=='. Dropping the padding
            // leaves 22, and '/' and '+' become '-' and '_', so the id holds no slash or plus.
            var guid = Convert.ToBase64String(Guid.NewGuid().ToByteArray())
                .Replace("=", "")
                .Replace("/", "-")
                .Replace("+", "_");
            var gameId = new GameId($"SIM_{guid}");
            var battlesCount = player.BattlesCount;
            // The map and mode come from config, chosen by the level of the drop team's faction
            // and by the battle count.
            var factionLevel = player.AccountProgression.Factions[GameRoomInfo.DropTeam.Faction].Level;
            var map = SimulationConnection.GetMap(config, factionLevel, battlesCount);
            var mode = SimulationConnection.GetGameMode(config, map, factionLevel, battlesCount);
            TransferPlayerToGameServer(
                new MatchedGame(
                    gameId, 
                    new GameServer("simulation.gameserver.example", 9050), 
                    mode, 
                    GameData.Readonly(BundleSnapshot.Empty), 
                    map), 
            true);
        }

        private JasPlayer? GetPlayer()
        {
            return _playerManager.PlayerState;
        }

        private IEnumerator MatchMakingProcess()
        {
            // Player data is read once, before the first yield, so the request uses the values as
            // they were when matchmaking started.
            var player = _playerManager.PlayerState;
            var playerId = new PlayerId(player.Id.Value);
            var playerName = player.Name;
            var battlesCount = player.BattlesCount;
            var playerSquadOpt = GameRoomInfo.SquadGoToBattleRequest;
            var playerDivisionOpt = player.Leagues.Division;
            var gameConfig = player.Config;
            var faction = GameRoomInfo.DropTeam.Faction;
            var factionLevel = player.AccountProgression.Factions[faction].Level;
            
            var regionsTask = _geoRegionResolver.ResolveRegionsPreferredOrder();
            yield return regionsTask.WaitWithCoroutine();
            IReadOnlyDictionary<string, int> regionsPings;
            // A failed region lookup is logged and replaced by an empty ping table, so matchmaking
            // still proceeds without ping data.
            if (regionsTask.IsFaulted)
            {
                regionsPings = new Dictionary<string, int>(capacity: 0);
                Log.Error(regionsTask.Exception!, "Can't resolve geo regions");
            }
            else
            {
                regionsPings = regionsTask.Result;
                Log.Info($"Resolved pings: {string.Join(',', regionsPings)}");
            }
            
            // Created just before the request, so its token is the one passed to MatchPlayer.
            _cancelMatchMaking = new CancellationTokenSource();
            var mmTask = _matchMakingService.MatchPlayer(
                gameConfig.Version,
                playerId,
                playerName,
                battlesCount,
                factionLevel,
                playerSquadOpt,
                playerDivisionOpt,
                GetRequestedMap(),
                GetRequestedMode(),
                regionsPings,
                GameRoomInfo.DropTeam.Instance,
                _cancelMatchMaking.Token);
            // Polls the task once per frame: success transfers the player, a fault is reported,
            // and the coroutine ends in either case.
            while (true)
            {
                if (mmTask.IsCompletedSuccessfully)
                {
                    TransferPlayerToGameServer(mmTask.Result, firstBattlesSimulation: false);
                    yield break;
                }

                if (mmTask.IsFaulted)
                {
                    ReportMatchingError(mmTask);
                    yield break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// A map set through MatchMakingServiceCheat takes precedence over GameRoomInfo.SceneName.
        /// Blank or whitespace values count as unset, and None is returned when both are blank.
        /// </summary>
        private static Maybe<string> GetRequestedMap()
        {
            if (!string.IsNullOrWhiteSpace(MatchMakingServiceCheat.Map))
            {
                return Maybe<string>.Some(MatchMakingServiceCheat.Map);
            }
            else if (!string.IsNullOrWhiteSpace(GameRoomInfo.SceneName))
            {
                return Maybe<string>.Some(GameRoomInfo.SceneName);
            }

            return Maybe<string>.None;
        }
        
        /// <summary>
        /// Only the cheat mode is ever requested; a blank value means no preference.
        /// </summary>
        private static Maybe<string> GetRequestedMode()
        {
            if (string.IsNullOrWhiteSpace(MatchMakingServiceCheat.GameMode))
            {
                return Maybe<string>.None;
            }

            return Maybe<string>.Some(MatchMakingServiceCheat.GameMode);
        }

        /// <summary>
        /// Writes the match into the static GameRoomInfo, then records the finish event and recent
        /// teammates. OnBattleRedirect is dispatched last, so subscribers see the filled room data.
        /// </summary>
        private void TransferPlayerToGameServer(MatchedGame matchedGame, bool firstBattlesSimulation)
        {
            var gameEnvironment = Settings.GameSettings.Instance.GetCurrentEnvironment();
            GameRoomInfo.LocalNetworkSimulation = GetSimulationKind(gameEnvironment, firstBattlesSimulation);
            GameRoomInfo.SetDefaultPcControls();
            GameRoomInfo.TrackPerformance = gameEnvironment.PerformanceSettings;
            GameRoomInfo.ServerAddress = matchedGame.GameServer.Address;
            GameRoomInfo.ServerPort = matchedGame.GameServer.Port;
            GameRoomInfo.RoomId = matchedGame.GameId.Value;
            var map = matchedGame.Map;
            GameRoomInfo.SceneName = map;
            GameRoomInfo.GameMode = matchedGame.GameMode;
            // Scenarios depend on both the map and the current environment.
            GameRoomInfo.Scenarios = ScenarioUtils.GetSceneScenarios(map, gameEnvironment);
            GameRoomInfo.Clear();
            Log.Info($"Player matched (game_id={matchedGame.GameId.Value}," +
                     $"server={matchedGame.GameServer.Address}:{matchedGame.GameServer.Port})");
            TrackMatchMakingFinish("TransferToGameServer", GameRoomInfo.ServerAddress, matchedGame.GameId.Value,
                matchedGame.Data.SquadMatchMakingLeagueRating);
            _recentTeammatesProvider.SaveRecentTeammates();
            OnBattleRedirect.Dispatch(this, new GameEventSimpleArg<string>(map));
        }

        /// <summary>
        /// A Simulation environment wins over everything else. Otherwise a fake first-battles match
        /// gives FirstBattles, and a real match keeps whatever GameRoomInfo.LocalNetworkSimulation
        /// already held.
        /// </summary>
        private static SimulationKind GetSimulationKind(Settings.GameEnvironment environment, bool firstBattlesSimulation)
        {
            if (environment.environment == Settings.GameEnvironmentKind.Simulation)
            {
                return SimulationKind.WithoutGeneratedBots;
            }

            if (firstBattlesSimulation)
            {
                return SimulationKind.FirstBattles;
            }

            return GameRoomInfo.LocalNetworkSimulation switch
            {
                SimulationKind.None => SimulationKind.None,
                var localSimulation => localSimulation
            };
        }

        /// <summary>
        /// Sends the finish event with result Error, empty server and battle ids and no squad
        /// rating, then logs the task's exception.
        /// </summary>
        private void ReportMatchingError(Task<MatchedGame> task)
        {
            TrackMatchMakingFinish("Error", string.Empty, string.Empty, Maybe<int>.None);
            Log.Error(task.Exception!, "Unexpected error on wait matchmaking");
        }

        private void TrackMatchMakingStart()
        {
            AnalyticsClient.CreateEvent("matchmaking_start").AddMmSquadInfo().Complete();
        }

        private void TrackMatchMakingFinish(string result, string serverIp, string gameId, Maybe<int> squadMatchMakingLeagueRating)
        {
            var waitTimeSeconds = Mathf.RoundToInt(Time.realtimeSinceStartup - _enterTime);
            var builder = AnalyticsClient.CreateEvent("matchmaking_finish")
                .Set("wait_time", waitTimeSeconds)
                .Set("result", result)
                .Set("server_ip", serverIp)
                .Set("battle_id", gameId)
                .AddMmSquadInfo();
            // The squad league rating is added only when the matched game carries one.
            if (squadMatchMakingLeagueRating.TryGet(out var rating))
                builder.Set("league_rating_squad", rating);
            builder.Complete();
        }

        /// <summary>
        /// Taking the field by ref lets it be cleared after closing; a null field is skipped, so
        /// calling this twice is harmless.
        /// </summary>
        private static void CloseDialog<TDialog>(ref TDialog? dialog) where TDialog : class, IGuiViewController
        {
            if (dialog == null)
                return;
            dialog.Close();
            dialog = null;
        }
    }

    internal static class MatchMakingAnalyticsExtension
    {
        public static IAnalyticsEventBuilder AddMmSquadInfo(this IAnalyticsEventBuilder builder)
        {
            // Without a pending squad request the builder is returned unchanged, so solo players'
            // events carry no squad fields.
            if (!GameRoomInfo.SquadGoToBattleRequest.TryGet(out var squadData))
                return builder;
            
            return builder
                .Set("squad_id", squadData.SquadId)
                .Set("squad_size", squadData.SquadMembersCount);
        }
    }
}
