namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.FreeForAll
{
    /// <summary>
    /// When the game time runs out, the actor with the most kills wins.
    /// </summary>
    public class FfaFinishGameByTimeoutSystem : FinishGameByTimeoutSystem
    {
        public FfaFinishGameByTimeoutSystem(Contexts contexts) : base(contexts)
        {
        }

        protected override void FinishGame(ServerEntity game)
        {
            base.FinishGame(game);

            game.AddFfaGameFinished(FindWinnerByKills(Contexts));
        }

        /// <summary>
        /// Ties go to the actor found first. With no kills at all the winner is the system actor,
        /// which means nobody won.
        /// </summary>
        public static CcgActorId FindWinnerByKills(Contexts contexts)
        {
            CcgActorId winner = CcgActorId.System;
            long bestKills = 0;
            foreach (var actor in contexts.server.GetGroup(ServerMatcher.Actor))
            {
                long kills = actor.hasKills ? actor.kills.total : 0;
                if (kills > bestKills)
                {
                    bestKills = kills;
                    winner = actor.actor.ActorId;
                }
            }

            return winner;
        }
    }
}
