/*
 * Finishes a Beacon Rush match on timeout by running the base timeout handling and then naming the
 * team with more points as winner. Point totals within 0.01 of each other count as a draw, so
 * 500.004 against 500 gives Team.None.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush
{
    public class BeaconRushFinishGameByTimeoutSystem : FinishGameByTimeoutSystem
    {
        public BeaconRushFinishGameByTimeoutSystem(Contexts contexts) : base(contexts)
        {
        }

        protected override void FinishGame(ServerEntity game)
        {
            base.FinishGame(game);

            var state = game.beaconRushGameState;
            if (Mathf.Abs(state.teamAPoints - state.teamBPoints) < 0.01f)
            {
                game.AddTeamsGameFinish(Team.None);
            }
            else if (state.teamAPoints > state.teamBPoints)
            {
                game.AddTeamsGameFinish(Team.A);
            }
            else
            {
                game.AddTeamsGameFinish(Team.B);
            }
        }
    }
}
