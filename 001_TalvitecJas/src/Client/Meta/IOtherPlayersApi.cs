/*
 * Async queries about other players: whether one player is online, and the public state for a
 * batch of ids, keyed by PlayerId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Meta
{
    public interface IOtherPlayersApi
    {
        Task<bool> GetOnlinePlayerStatus(PlayerId playerId);

        Task<IReadOnlyDictionary<PlayerId, PlayerPublicState>> GetPlayers(IReadOnlyCollection<PlayerId> playerIds);
    }
}
