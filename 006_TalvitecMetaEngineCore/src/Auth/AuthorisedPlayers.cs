/*
 * Holds the players a factor lookup returned, each with the factors that matched it, as a counted
 * enumerable copied from the input sequence.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public sealed class AuthorisedPlayers : IEnumerable<AuthorizedPlayer>
    {
        private readonly IReadOnlyCollection<AuthorizedPlayer> _players;

        public AuthorisedPlayers(
            IEnumerable<AuthorizedPlayer> players
        )
        {
            // The input is enumerated once into a new list, so a lazy sequence is evaluated here
            // and later changes to the source don't show.
            _players = new List<AuthorizedPlayer>(Ensure.NotNull(players, nameof(players)));
        }

        public int Count => _players.Count;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<AuthorizedPlayer> GetEnumerator()
        {
            return _players.GetEnumerator();
        }
    }

    public class AuthorizedPlayer
    {
        public readonly PlayerId PlayerId;
        /// <summary>
        /// AuthService passes these factors unchanged into the Authorized result.
        /// </summary>
        public readonly AuthFactors UsedFactors;

        public AuthorizedPlayer(PlayerId playerId, AuthFactors usedFactors)
        {
            PlayerId = playerId;
            UsedFactors = usedFactors;
        }
    }
}
