/*
 * Ends a Beacon Rush battle as soon as either team's points reach the configured winPoints. Each
 * Execute first checks that a game exists, is in Battle and is not already finished, and that
 * settings have arrived in the client context. It then adds the finish component, with the winner
 * chosen by BeaconRushWinTeamResolver, and switches the state to EndBattle.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush
{
    public class BeaconRushFinishGameByWinPointsSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<BeaconRushFinishGameByWinPointsSystem>();

        private readonly Contexts _contexts;
        private BeaconRushGameSettingsComponent _settings;

        public BeaconRushFinishGameByWinPointsSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Execute()
        {
            if (!_contexts.server.hasGame)
            {
                return;
            }

            var game = _contexts.server.gameEntity;
            if (!game.hasGameState || game.gameState.state != GameStates.Battle)
            {
                return;
            }

            if (game.hasTeamsGameFinish)
            {
                return;
            }

            var settings = GetSettings();
            if (settings == null)
            {
                return;
            }

            var state = game.beaconRushGameState;
            // The game continues only while both totals are below winPoints, so reaching the
            // threshold exactly ends it. Example: with winPoints 1000, A at 1000 and B at 950
            // finishes the game.
            if (state.teamAPoints < settings.winPoints && state.teamBPoints < settings.winPoints)
            {
                return;
            }


            game.AddTeamsGameFinish(BeaconRushWinTeamResolver.GetWinnerTeam(state, settings));
            GameUtils.ChangeGameState(_contexts, GameStates.EndBattle);
            Log.Info($"Game finished by beacon points (game_id={_contexts.server.game.id.Value}," + 
                          $"team_a_points={state.teamAPoints}," +
                          $"team_b_points={state.teamBPoints}," +
                          $"winner={game.teamsGameFinish.winnerTeam.Id})");
        }

        /// <summary>
        /// Same lazy lookup as in the kills system: the first settings component found is cached,
        /// and null is returned until one exists.
        /// </summary>
        private BeaconRushGameSettingsComponent GetSettings()
        {
            if (_settings != null)
            {
                return _settings;
            }

            var entities = _contexts.client.GetGroup(ClientMatcher.BeaconRushGameSettings);
            foreach (var e in entities)
            {
                _settings = e.beaconRushGameSettings;
                return _settings;
            }

            return null;
        }
    }
}
