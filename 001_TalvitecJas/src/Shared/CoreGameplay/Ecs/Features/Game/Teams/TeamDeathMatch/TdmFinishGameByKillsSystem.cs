/*
 * Ends a team deathmatch battle once one team has no spawned characters left. A kill event arms a
 * check that runs after killDelay seconds. The check counts spawned characters per team and, if
 * either side is empty, adds the finish component and moves the game to EndBattle. Unlike the
 * Beacon Rush version, it has no trigger for an empty server and picks the winner by comparing the
 * two tallies directly.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch
{
    public class TdmFinishGameByKillsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly ITimeService _time;
        private readonly float _killDelay;
        
        private bool _checkEndGameCondition;
        private float _checkDelay;
        private readonly int[] _charactersCount = new int[2];

        public TdmFinishGameByKillsSystem(Contexts contexts, ITimeService time, float killDelay)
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

            if (!game.hasGameTime)
            {
                return;
            }

            if (IsSomeoneKilled())
            {
                // Every kill restarts the full delay, so a run of kills postpones the check until
                // killDelay seconds after the last one, counting the frame on which that kill was
                // seen.
                _checkDelay = _killDelay;
                _checkEndGameCondition = true;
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
            
                foreach (var serverEntity in _contexts.server.GetEntities(ServerMatcher.Actor))
                {
                    if (serverEntity.hasSpawnedCharacter)
                    {
                        var team = serverEntity.team.value;
                        _charactersCount[team.Id] += 1;
                    }

                    // The scan stops as soon as both teams have at least one character, because no
                    // finish is possible then; the finally block still disarms the check.
                    if (_charactersCount[Team.A.Id] >= 1 && _charactersCount[Team.B.Id] >= 1)
                    {
                        return;
                    }
                }

                // Reaching this point means at least one side has no characters, so equal tallies
                // can only be (0, 0), which is a draw. Otherwise the larger tally wins, so (0, 3)
                // gives Team.B.
                if (_charactersCount[Team.A.Id] == _charactersCount[Team.B.Id])
                {
                    game.AddTeamsGameFinish(Team.None);
                    GameUtils.ChangeGameState(_contexts, GameStates.EndBattle);
                    return;
                }

                var winnerTeam = _charactersCount[Team.A.Id] > _charactersCount[Team.B.Id] 
                    ? Team.A
                    : Team.B;
            
                game.AddTeamsGameFinish(winnerTeam);
                GameUtils.ChangeGameState(_contexts, GameStates.EndBattle);
            }
            finally
            {
                _checkEndGameCondition = false;
            }
        }
        
        private bool IsSomeoneKilled()
        {
            return _contexts.events.GetGroup(EventsMatcher.KillEvent).count > 0;
        }
    }
}
