/*
 * Console command taking a MatchResult that asks the server to end the match now, with a winner
 * derived from the local player's team. It does nothing unless the server-side game entity has a
 * game state equal to Battle. Otherwise it schedules a CheatEndGame RPC.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools.DeveloperConsole
{
    public sealed class EndGameCommand : GameDeveloperConsoleCommand<MatchResult>
    {
        public static readonly EndGameCommand Instance = new EndGameCommand();

        private EndGameCommand() : base("EndBattle", "End a match instantly")
        {
        }

        /// <summary>
        /// Public entry so code can end a match without going through the console, since the
        /// overridden Execute is protected.
        /// </summary>
        public void ExecuteCommand(Contexts contexts, MatchResult result)
        {
            Execute(contexts, result);
        }

        protected override void Execute(Contexts contexts, MatchResult result)
        {
            var gameEntity = contexts.server.gameEntity;
            if (!gameEntity.hasGameState || gameEntity.gameState.state != GameStates.Battle)
            {
                return;
            }

            var actorId = contexts.client.localPlayer.Id;
            var team = contexts.server.GetEntityWithActor(actorId).team.value;
            var cheatMessage = CheatEndGame.Get();
            // Win names the local team, Defeat names its enemy team and Draw names Team.None. Any
            // other enum value throws ArgumentOutOfRangeException.
            cheatMessage.WinnerTeam = result switch
            {
                MatchResult.Win => team.Id,
                MatchResult.Defeat => team.GetEnemyTeam().Id,
                MatchResult.Draw => Team.None.Id,
                _ => throw new ArgumentOutOfRangeException(nameof(result), result, null)
            };
            
            Rpc.ScheduleRpcCall(contexts, cheatMessage);
        }
    }
}
