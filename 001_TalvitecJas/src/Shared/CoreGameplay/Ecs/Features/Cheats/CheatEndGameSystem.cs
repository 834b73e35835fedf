/*
 * Ends the running match on the server when a CheatEndGame message arrives and records the team
 * named in the message as the winner. The handler checks in turn that a game entity exists, that
 * no finish has been recorded yet, that a game state exists and that it is Battle. Any failed
 * check logs an error and changes nothing.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats
{
    public sealed class CheatEndGameSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, CheatEndGame>
    {
        private static readonly ILog Log = LogManager.CreateLog<CheatEndGameSystem>();
        
        private readonly Contexts _contexts;

        public CheatEndGameSystem(Contexts contexts) : base(contexts)
        {
            _contexts = contexts;
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, CheatEndGame message)
        {
            var game = _contexts.server.gameEntity;
            if (game == null)
            {
                Log.Error("Game not found");
                return;
            }

            if (game.hasTeamsGameFinish)
            {
                Log.Error("Game already has TeamsGameFinish");
                return;
            }

            if (!game.hasGameState)
            {
                Log.Error("Game doesn't have GameState");
                return;
            }

            if (game.gameState.state != GameStates.Battle)
            {
                Log.Error($"Can't end match, during not Battle state. State now: {game.gameState.state}");
                return;
            }

            var winnerTeam = new Team(message.WinnerTeam);

            // The winner is stored on the game entity before the state moves to EndBattle. The
            // earlier hasTeamsGameFinish check keeps it from being added twice.
            game.AddTeamsGameFinish(winnerTeam);

            _contexts.ChangeGameState(GameStates.EndBattle);
        }
    }
}
