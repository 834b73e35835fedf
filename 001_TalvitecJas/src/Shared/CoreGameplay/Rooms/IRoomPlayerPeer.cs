using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Meta.Engine.Core.Commons;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Shared.CoreGameplay.Rooms
{
    /// <summary>
    /// A player's peer as a room sees it: a network peer with an address and, once bound, the game
    /// and player it belongs to. A room only takes messages from a peer bound to its game.
    /// </summary>
    public interface IRoomPlayerPeer : INetworkPeer
    {
        string Address { get; }

        Maybe<NetworkPeerGameBinding> Binding { get; }

        bool TryBind(GameId gameId, PlayerId playerId);
    }
}
