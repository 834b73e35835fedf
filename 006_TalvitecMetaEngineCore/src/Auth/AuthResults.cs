/*
 * Holds the three outcomes an auth attempt returns through IAuthResult: one authorised player with
 * an encrypted token and the factors used, no player at all, or several players matching the same
 * factors.
 */
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public sealed class Authorized : IAuthResult
    {
        public readonly PlayerId PlayerId;
        public readonly AuthTokenEncrypted AuthToken;
        public readonly AuthFactors UsedFactors;

        public Authorized(PlayerId playerId, AuthTokenEncrypted authToken, AuthFactors usedFactors)
        {
            PlayerId = playerId;
            AuthToken = authToken;
            UsedFactors = usedFactors;
        }
    }

    public sealed class PlayerNotFound : IAuthResult
    {
        /// <summary>
        /// The private constructor makes this the only instance, so callers can compare against it
        /// by reference.
        /// </summary>
        public static readonly PlayerNotFound Instance = new PlayerNotFound();

        private PlayerNotFound()
        {
        }
    }

    public sealed class AmbiguousPlayers : IAuthResult
    {
        public readonly AuthorisedPlayers Players;

        public AmbiguousPlayers(AuthorisedPlayers players)
        {
            Players = Ensure.NotNull(players, nameof(players));
        }
    }
}
