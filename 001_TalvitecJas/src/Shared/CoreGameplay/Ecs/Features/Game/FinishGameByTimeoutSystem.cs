/*
 * Ends a battle when its timer runs out by switching the server game state to EndBattle. Execute
 * passes a chain of guards each frame: a game entity exists, the state is Battle, there is no
 * TeamsGameFinish, and a GameTime component exists. Only then, when TimeToEnd is zero or below,
 * does it call FinishGame. Subclasses can override FinishGame.
 */
using Entitas;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    /// <summary>
    /// Does final actions to end round
    /// </summary>
    public abstract class FinishGameByTimeoutSystem : IExecuteSystem
    {
        protected readonly Contexts Contexts;

        private static readonly ILog Log = LogManager.CreateLog<FinishGameByTimeoutSystem>();

        public FinishGameByTimeoutSystem(Contexts contexts)
        {
            Contexts = contexts;
        }


        public void Execute()
        {
            if (!Contexts.server.hasGame)
            {
                return;
            }

            var game = Contexts.server.gameEntity;
            if (!game.hasGameState || !(game.gameState.state == GameStates.Battle))
            {
                return;
            }

            // A game that already has TeamsGameFinish is never finished here by time.
            if (game.hasTeamsGameFinish)
            {
                return;
            }

            if (!game.hasGameTime)
            {
                return;
            }

            // Example: a TimeToEnd of 0.5 returns here; once it reaches 0 or goes below, the game
            // finishes.
            if (game.gameTime.TimeToEnd > 0)
            {
                return;
            }

            FinishGame(game);
        }

        protected virtual void FinishGame(ServerEntity game)
        {
            Log.Info($"Game finished by timout (game_id={game.game.id.Value})");
            // The state is then EndBattle, so the Battle guard stops Execute, and FinishGame runs
            // once per battle.
            Contexts.ChangeGameState(GameStates.EndBattle);
        }
    }
}
