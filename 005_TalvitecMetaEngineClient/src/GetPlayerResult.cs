/*
 * Immutable pair returned by the HTTP player lookup: the player's id together with the player
 * snapshot and its version.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Client
{
    public class GetPlayerResult
    {
        public readonly PlayerId PlayerId;
        public readonly Versioned<PlayerSnapshot> PlayerSnapshot;

        public GetPlayerResult(PlayerId playerId, Versioned<PlayerSnapshot> playerSnapshot)
        {
            PlayerId = playerId;
            PlayerSnapshot = playerSnapshot;
        }
    }
}
