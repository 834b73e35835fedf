/*
 * Runs every frame but acts only during Battle, on a game that has GameTime and no FfaGameFinished
 * yet. Any frame with kill events restarts a countdown of the kill delay. When the countdown
 * reaches zero the actors are scanned once, and if two or more still have a spawned character the
 * check is dropped until the next kill. Otherwise the winner is stored on the game and the state
 * moves to EndBattle.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.FreeForAll
{
    /// <summary>
    /// After a kill, and once the kill delay has passed, the game ends when at most one actor still
    /// has a spawned character: that actor wins, or the one with the most kills when none is left.
    /// </summary>
    public class FfaFinishGameByKillsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly ITimeService _time;
        private readonly float _killDelay;

        /// <summary>
        /// Kept across frames: set by a kill and cleared as soon as the check runs.
        /// </summary>
        private bool _checkEndGameCondition;
        private float _checkDelay;

        public FfaFinishGameByKillsSystem(Contexts contexts, ITimeService time, float killDelay)
        {
            _contexts = contexts;
            _time = time;
            _killDelay = killDelay;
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

            if (game.hasFfaGameFinished || !game.hasGameTime)
            {
                return;
            }

            if (_contexts.events.GetGroup(EventsMatcher.KillEvent).count > 0)
            {
                // Each new kill restarts the full delay. For example, with a 2 s delay and kills
                // at 0 s and 1.5 s, the check runs at 3.5 s.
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

            _checkEndGameCondition = false;

            ServerEntity lastAlive = null;
            foreach (var actor in _contexts.server.GetGroup(ServerMatcher.Actor))
            {
                if (!actor.hasSpawnedCharacter)
                {
                    continue;
                }

                if (lastAlive != null)
                {
                    // A second living actor means the game goes on; the flag is already cleared,
                    // so only a later kill starts another check.
                    return;
                }

                lastAlive = actor;
            }

            var winner = lastAlive != null
                ? lastAlive.actor.ActorId
                : FfaFinishGameByTimeoutSystem.FindWinnerByKills(_contexts);
            game.AddFfaGameFinished(winner);
            GameUtils.ChangeGameState(_contexts, GameStates.EndBattle);
        }
    }
}
