/*
 * Gives each player one of two teams, alternating A and B in the order of first request, and keeps
 * that team for later calls with the same id.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Managers
{
    public class RoundRobinAssignTeamManager : ITeamManager
    {
        private readonly Dictionary<PlayerId, Team> _playerTeams = new Dictionary<PlayerId, Team>();

        /// <summary>
        /// Starts at B so the first new player gets A, the second B and the third A again.
        /// </summary>
        private Team _lastAssignedTeam = Team.B;

        public Team GetPlayerTeam(PlayerId playerId)
        {
            if (!_playerTeams.TryGetValue(playerId, out var playerTeam))
            {
                playerTeam = _lastAssignedTeam == Team.A ? Team.B : Team.A;
                _lastAssignedTeam = playerTeam;

                _playerTeams.Add(playerId, playerTeam);
            }

            return playerTeam;
        }
    }
}
