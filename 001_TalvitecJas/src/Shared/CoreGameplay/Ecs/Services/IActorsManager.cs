using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Creates the server actors of players and bots.
    /// </summary>
    public interface IActorsManager
    {
        SrvActor CreateBotActor(Team team, Maybe<string> dropTeamName);

        SrvActor CreatePlayerActor(PlayerId playerId, Team team);
    }
}
