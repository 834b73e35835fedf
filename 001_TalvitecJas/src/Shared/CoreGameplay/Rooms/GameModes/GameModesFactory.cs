/*
 * Builds the server execution pipeline for a match according to its game mode. CreateGameMode
 * compares the mode with FreeForAll, TeamDeathMatch, BeaconRush and Tutorial, and throws a
 * JasException naming the mode code for anything else. Each setup creates a GameModeBuilder with a
 * team manager and may attach a game state component to the server game entity. It then registers
 * drop team, spawn, mode and finish systems on the builder and returns what Build produces.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Managers;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.MatchMaking;

namespace Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes
{
    public class GameModesFactory
    {
        public ServerExecutionPipeline CreateGameMode(
            Room room,
            JasGameConfig gameConfig,
            MatchedPlayer[] matchedPlayers,
            GameMode gameMode,
            Contexts contexts,
            ITimeService timeService,
            ISrvNetworkService networkService,
            IGameServerClient gameServerClient,
            GameServerSettings settings)
        {
            // Modes are checked in turn, so a new mode needs its own branch here before the throw.
            if (gameMode == GameMode.FreeForAll)
            {
                return CreateFreeForAllMode(room, gameConfig, matchedPlayers, contexts, timeService, networkService, gameServerClient, settings);
            }

            if (gameMode == GameMode.TeamDeathMatch)
            {
                return CreateTeamDeathMode(room, gameConfig, matchedPlayers, contexts, timeService, networkService, gameServerClient, settings);
            }

            if (gameMode == GameMode.BeaconRush)
            {
                return CreateBeaconRushMode(room, gameConfig, matchedPlayers, contexts, timeService, networkService, gameServerClient, settings);
            }

            if (gameMode == GameMode.Tutorial)
            {
                return CreateTutorialMode(room, gameConfig, matchedPlayers, contexts, timeService, networkService, gameServerClient, settings);
            }

            // Reached for any mode without a branch above, and the message includes the mode's
            // Code.
            throw new JasException($"Unexpected game mode: {gameMode.Code}");
        }

        private ServerExecutionPipeline CreateFreeForAllMode(
            Room room,
            JasGameConfig gameConfig,
            MatchedPlayer[] matchedPlayers,
            Contexts contexts,
            ITimeService timeService,
            ISrvNetworkService networkService,
            IGameServerClient gameServerClient,
            GameServerSettings settings)
        {
            // Free for all gives every player a separate numbered team through
            // UniqueAssingTeamManager. It uses SequentialSpawnPointResolver rather than the team
            // resolver used by the other modes.
            var gameModeBuilder = new GameModeBuilder(room, gameConfig, matchedPlayers, contexts, timeService, networkService, new UniqueAssingTeamManager(), gameServerClient, settings);
            gameModeBuilder.AddDefaultDropTeamSystem(5f);
            gameModeBuilder.AddDefaultSpawnSystem(new SequentialSpawnPointResolver());
            // The match can end through the kills finish system or the time finish system, and no
            // game state component is attached for this mode.
            gameModeBuilder.AddFfaFinishByKillsSystem(10f);
            gameModeBuilder.AddFfaFinishByTimeSystem();

            return gameModeBuilder.Build();
        }

        private static ServerExecutionPipeline CreateTeamDeathMode(
            Room room,
            JasGameConfig gameConfig,
            MatchedPlayer[] matchedPlayers,
            Contexts contexts,
            ITimeService timeService,
            ISrvNetworkService networkService,
            IGameServerClient gameServerClient,
            GameServerSettings settings)
        {
            // Players alternate between teams A and B through RoundRobinAssignTeamManager.
            var gameModeBuilder = new GameModeBuilder(room, gameConfig, matchedPlayers, contexts, timeService, networkService, new RoundRobinAssignTeamManager(), gameServerClient, settings);

            var gameEntity = contexts.server.gameEntity;
            // Both values of the team deathmatch state start at zero, and the component is
            // registered for replication on the game entity.
            gameEntity.AddTdmGameState(0, 0);
            ReplicationUtils.AddReplication<TdmGameStateComponent>(gameEntity);

            gameModeBuilder.AddDefaultDropTeamSystem(5f);
            gameModeBuilder.AddDefaultSpawnSystem(new SequentialTeamSpawnPointResolver());
            // Registration order here is the TDM systems, then finish by kills, then finish by
            // time.
            gameModeBuilder.AddTdmSystems();
            gameModeBuilder.AddTdmFinishByKillsSystem(10f);
            gameModeBuilder.AddTdmFinishByTimeSystem();

            return gameModeBuilder.Build();
        }

        private static ServerExecutionPipeline CreateBeaconRushMode(
            Room room,
            JasGameConfig gameConfig,
            MatchedPlayer[] matchedPlayers,
            Contexts contexts,
            ITimeService timeService,
            ISrvNetworkService networkService,
            IGameServerClient gameServerClient,
            GameServerSettings settings)
        {
            // Beacon rush also alternates players between teams A and B.
            var gameModeBuilder = new GameModeBuilder(room, gameConfig, matchedPlayers, contexts, timeService, networkService, new RoundRobinAssignTeamManager(), gameServerClient, settings);

            var gameEntity = contexts.server.gameEntity;
            // The beacon rush state starts at 0 for both values, and unlike team deathmatch no
            // replication call is made for it here.
            gameEntity.AddBeaconRushGameState(0f, 0f);

            gameModeBuilder.AddDefaultDropTeamSystem(5f);
            gameModeBuilder.AddDefaultSpawnSystem(new SequentialTeamSpawnPointResolver());
            gameModeBuilder.AddBeaconsSystem();

            // Three finish conditions are registered: kills, win points and time.
            gameModeBuilder.AddBeaconRushFinishGameByKillsSystem(10f);
            gameModeBuilder.AddBeaconRushFinishGameByWinPointsSystem();
            gameModeBuilder.AddBeaconRushFinishGameByTimeSystem();

            // Beacon rush game modules are added last, after the finish systems.
            gameModeBuilder.AddBeaconRushGameModules();

            return gameModeBuilder.Build();
        }

        private ServerExecutionPipeline CreateTutorialMode(
            Room room,
            JasGameConfig gameConfig,
            MatchedPlayer[] matchedPlayers,
            Contexts contexts,
            ITimeService timeService,
            ISrvNetworkService networkService,
            IGameServerClient gameServerClient,
            GameServerSettings settings)
        {
            // Tutorial repeats the beacon rush setup (team manager, state, spawn, beacons and
            // modules) but registers no finish-game system.
            var gameModeBuilder = new GameModeBuilder(room, gameConfig, matchedPlayers, contexts, timeService, networkService, new RoundRobinAssignTeamManager(), gameServerClient, settings);

            var gameEntity = contexts.server.gameEntity;
            gameEntity.AddBeaconRushGameState(0f, 0f);

            gameModeBuilder.AddDefaultDropTeamSystem(5f);
            gameModeBuilder.AddDefaultSpawnSystem(new SequentialTeamSpawnPointResolver());
            gameModeBuilder.AddBeaconsSystem();

            gameModeBuilder.AddBeaconRushGameModules();

            return gameModeBuilder.Build();
        }
    }
}
