/*
 * Fills the static room info for a battle and signals that matchmaking should start. StartBattle
 * reads the drop team for the current faction from the player state, the active environment and
 * the cheat overrides, and writes them all into GameRoomInfo. It then dispatches
 * GoToMatchMakingRequested with null args, so listeners must read the room info, and the writes
 * have to come before the dispatch.
 */
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class GoToMatchController
    {
        public GameEvent<GameEventArgs> GoToMatchMakingRequested { get; } = new GameEvent<GameEventArgs>();

        [Inject] private readonly FactionViewService _factionService;
        [Inject] private readonly IManagerPlayerSettings _managerPlayerSettings;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;

        public void StartBattle(Maybe<SquadData> squadData)
        {
            Faction faction = _factionService.CurrentFaction.Value;
            JasPlayer player = _playerManager.PlayerState;
            PlayerDropTeam dropTeam = player.DropTeams.GetDropTeam(faction);
            MatchedPlayerDropTeam matchedDropTeam = MatchedPlayerDropTeam.From(player, dropTeam);

            GameEnvironment env = GameSettings.Instance.GetCurrentEnvironment();
            // A Simulation environment gives FirstBattles, which GameContainer runs as a local
            // simulated server without bots. Every other environment gives None, which means a
            // real server connection.
            GameRoomInfo.LocalNetworkSimulation = env.environment == GameEnvironmentKind.Simulation ? SimulationKind.FirstBattles : SimulationKind.None;
            GameRoomInfo.PlayerId = _managerPlayerSettings.Id;
            GameRoomInfo.PlayerName = _managerPlayerSettings.NickName;
            GameRoomInfo.TrackPerformance = env.PerformanceSettings;
            GameRoomInfo.SceneName = MatchMakingServiceCheat.Map;
            GameRoomInfo.DropTeam = StartDropTeam.Create(matchedDropTeam, faction);
            GameRoomInfo.GameMode = GetGameMode(env);
            GameRoomInfo.SquadGoToBattleRequest = squadData;

            GoToMatchMakingRequested.Dispatch(this, null);
        }

        /// <summary>
        /// A non-blank cheat game mode string is parsed and takes precedence over the environment's
        /// mode. A blank or whitespace string falls back to env.gameMode.
        /// </summary>
        private static GameMode GetGameMode(GameEnvironment env)
        {
            if (string.IsNullOrWhiteSpace(MatchMakingServiceCheat.GameMode))
            {
                return env.gameMode;
            }

            var parseGameMode = GameMode.Parse(MatchMakingServiceCheat.GameMode);
            {
                return parseGameMode;
            }
        }
    }
}
