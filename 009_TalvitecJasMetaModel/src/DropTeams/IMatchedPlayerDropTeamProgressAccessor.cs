/*
 * Exposes a matched player's drop team progress as a raw Bundle.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public interface IMatchedPlayerDropTeamProgressAccessor
    {
        Bundle Data { get; }
    }
}
