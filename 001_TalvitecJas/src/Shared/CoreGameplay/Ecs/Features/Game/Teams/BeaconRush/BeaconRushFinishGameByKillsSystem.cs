/*
 * Ends a Beacon Rush battle when a side has no spawned characters left or when no live human
 * players remain. A kill event, or a server with no live players, arms a check behind a countdown.
 * When the countdown expires, spawned characters are counted per team. Unless players exist and
 * both sides still have characters, the system adds the finish component and moves the game to
 * EndBattle. Nothing runs unless the game is in Battle, is not yet finished, and has both game
 * time and settings.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush
{
    public class BeaconRushFinishGameByKillsSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<BeaconRushFinishGameByKillsSystem>();

        private readonly Contexts _contexts;
        private readonly ITimeService _time;
        private readonly float _killDelay;
        
        private bool _checkEndGameCondition;
        private float _checkDelay;
        private BeaconRushGameSettingsComponent _settings;
        /// <summary>
        /// Two-slot tally indexed by Team.Id, zeroed and refilled on each check, so every counted
        /// team's Id must be 0 or 1.
        /// </summary>
        private readonly int[] _charactersCount = new int[2];

        public BeaconRushFinishGameByKillsSystem(Contexts contexts, ITimeService time, float killDelay)
        {
            _contexts = contexts;
            _time = time;
            _killDelay = killDelay;
            _checkEndGameCondition = false;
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
            
            if (!game.hasGameTime)
            {
                return;
            }

            var totalPlayersCount = 0;
            var actorsOnServer = _contexts.server.GetEntities(ServerMatcher.Actor);
            foreach (var actorOnServer in actorsOnServer)
            {
                if (IsLivePlayer(actorOnServer))
                {
                    totalPlayersCount++;
                }
            }

            // NO REAL PLAYERS
            if (totalPlayersCount <= 0)
            {
                // A zero delay turns negative after the decrement below, so the check runs in this
                // same frame. It is re-armed on every frame while no live players remain.
                _checkEndGameCondition = true;
                _checkDelay = 0;
            }
            // SOMEONE KILLED
            else if (IsSomeoneKilled())
            {
                _checkEndGameCondition = true;
                // Each kill restarts the full delay. Example: killDelay 2 with 0.5 s frames runs
                // the check on the fourth frame, counting the kill frame, because the kill frame
                // is decremented too.
                _checkDelay = _killDelay;
            }

            if (!_checkEndGameCondition)
            {
                return;
            }

            _checkDelay -= _time.TimeSinceLastFrameSeconds;
            if (_checkDelay > 0)
            {
                return;
            }

            try
            {
                _charactersCount[Team.A.Id] = 0;
                _charactersCount[Team.B.Id] = 0;

                foreach (var serverEntity in actorsOnServer)
                {
                    if (serverEntity.hasSpawnedCharacter)
                    {
                        var team = serverEntity.team.value;
                        _charactersCount[team.Id] += 1;
                    }
                }

                // When live players exist and both teams still have characters, this check ends
                // without a finish, and the finally block disarms it until the next kill.
                if (totalPlayersCount > 0 && _charactersCount[Team.A.Id] >= 1 && _charactersCount[Team.B.Id] >= 1)
                {
                    return;
                }

                game.AddTeamsGameFinish(GetWinnerByKills(_charactersCount[Team.A.Id], _charactersCount[Team.B.Id]));
                GameUtils.ChangeGameState(_contexts, GameStates.EndBattle);
                Log.Info($"Game finished by kills (game_id={_contexts.server.game.id.Value}," + 
                              $"team_a_characters={_charactersCount[Team.A.Id]}," +
                              $"team_b_characters={_charactersCount[Team.B.Id]}," +
                              $"winner={game.teamsGameFinish.winnerTeam.Id})");
            }
            finally
            {
                _checkEndGameCondition = false;
            }
        }

        /// <summary>
        /// Bots and the System actor never count. An actor with no replication id, or with no
        /// matching client entity, counts as live. Otherwise it is live unless its client entity
        /// has a leave-game request.
        /// </summary>
        private bool IsLivePlayer(ServerEntity actorOnServer)
        {
            if (actorOnServer.hasBot)
            {
                return false;
            }

            if (actorOnServer.actor.ActorId == CcgActorId.System)
            {
                return false;
            }

            if (!actorOnServer.hasReplicationId)
            {
                return true;
            }

            var actorOnClient = _contexts.client.GetEntityWithReplicationId(actorOnServer.replicationId.Value);
            if (actorOnClient == null)
            {
                return true;
            }

            return !actorOnClient.isLeaveGameRequest;
        }

        /// <summary>
        /// Equal tallies give Team.None. Otherwise a team A tally of zero or less gives Team.B, and
        /// any other unequal pair gives Team.A. Example: (0, 2) gives B and (2, 0) gives A.
        /// </summary>
        private static Team GetWinnerByKills(int teamACount, int teamBCount)
        {
            if (teamACount == teamBCount)
            {
                return Team.None;
            }

            if (teamACount <= 0)
            {
                return Team.B;
            }

            return Team.A;
        }

        
        private bool IsSomeoneKilled()
        {
            return _contexts.events.GetGroup(EventsMatcher.KillEvent).count > 0;
        }
        
        /// <summary>
        /// Caches the first settings component found in the client context; while none exists it
        /// returns null and looks again on the next call.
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
