/*
 * An immutable pair of a GameId and a PlayerId, both readonly and set once by the constructor.
 */
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.Network
{
    public sealed class NetworkPeerGameBinding
    {
        public readonly GameId GameId;
        public readonly PlayerId PlayerId;

        public NetworkPeerGameBinding(GameId gameId, PlayerId playerId)
        {
            GameId = gameId;
            PlayerId = playerId;
        }
    }
}
