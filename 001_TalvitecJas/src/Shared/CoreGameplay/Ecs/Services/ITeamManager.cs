using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Decides a joining player's team; a player already known keeps the team it was given.
    /// </summary>
    public interface ITeamManager
    {
        Team GetPlayerTeam(PlayerId playerId);
    }
}
