using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush
{
    /// <summary>
    /// Picks the winner once win points are reached: the only team that reached them, or, when
    /// both did in the same tick, the team with more points; equal points give no winner.
    /// </summary>
    public static class BeaconRushWinTeamResolver
    {
        public static Team GetWinnerTeam(BeaconRushGameStateComponent state, BeaconRushGameSettingsComponent settings)
        {
            bool teamAWins = state.teamAPoints >= settings.winPoints;
            bool teamBWins = state.teamBPoints >= settings.winPoints;

            if (teamAWins && !teamBWins)
            {
                return Team.A;
            }

            if (teamBWins && !teamAWins)
            {
                return Team.B;
            }

            if (Mathf.Abs(state.teamAPoints - state.teamBPoints) < 0.01f)
            {
                return Team.None;
            }

            return state.teamAPoints > state.teamBPoints ? Team.A : Team.B;
        }
    }
}
