/*
 * Pairs a player's id with the matched data for that player; both references are fixed at
 * construction.
 */
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.MatchMaking {
    public class MatchedPlayer {
        public readonly PlayerId PlayerId;
        public readonly MatchedPlayerData MatchedPlayerData;
        public MatchedPlayer(PlayerId playerId, MatchedPlayerData matchedPlayerData) {
            PlayerId = playerId;
            MatchedPlayerData = matchedPlayerData;
        }
    }
}
