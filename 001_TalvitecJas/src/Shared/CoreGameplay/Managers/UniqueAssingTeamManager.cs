/*
 * Gives every newly seen player a team of their own, numbered by order of first request, and
 * returns the stored team on repeat calls.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Managers
{
    public class UniqueAssingTeamManager : ITeamManager
    {
        private readonly Dictionary<PlayerId, Team> _playerTeams = new Dictionary<PlayerId, Team>();

        private int _teamCounter;

        public Team GetPlayerTeam(PlayerId playerId)
        {
            if (!_playerTeams.TryGetValue(playerId, out var playerTeam))
            {
                // Incremented before use, so the first player gets Team(1), the second Team(2),
                // and 0 is never issued.
                _teamCounter++;
                
                playerTeam = new Team(_teamCounter);
                _playerTeams.Add(playerId, playerTeam);
            }

            return playerTeam;
        }
    }
}
