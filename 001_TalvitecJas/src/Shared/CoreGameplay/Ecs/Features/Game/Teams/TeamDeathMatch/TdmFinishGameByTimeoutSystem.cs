/*
 * Finishes a team deathmatch on timeout: after the base timeout handling, the winner is the team
 * whose actors have more total kills. FindWinner adds kills.total for every actor with a kills
 * component into uint counters indexed by Team.Id, so those Ids must be 0 or 1. Equal sums,
 * including zero against zero, give Team.None, while 7 against 5 gives Team.A.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch
{
    public class TdmFinishGameByTimeoutSystem : FinishGameByTimeoutSystem
    {
        public TdmFinishGameByTimeoutSystem(Contexts contexts) : base(contexts)
        {
        }
        
        protected override void FinishGame(ServerEntity game)
        {
            base.FinishGame(game);
            
            var winnerTeam = FindWinner();
            game.AddTeamsGameFinish(winnerTeam);
        }

        private Team FindWinner()
        {
            var charactersCount = new uint[2];
            
            var actorsOnServer = Contexts.server.GetEntities(ServerMatcher.Actor);
            foreach (var actorOnServer in actorsOnServer)
            {
                if (actorOnServer.hasKills)
                {
                    var team = actorOnServer.team.value;
                    var count = actorOnServer.kills.total;
                    charactersCount[team.Id] += count;
                }
            }
            
            if (charactersCount[Team.A.Id] == charactersCount[Team.B.Id])
            {
                return Team.None;
            }
            
            return charactersCount[Team.A.Id] > charactersCount[Team.B.Id] 
                ? Team.A
                : Team.B;
        }
    }
}
