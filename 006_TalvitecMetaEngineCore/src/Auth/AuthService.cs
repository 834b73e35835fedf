/*
 * Authenticates players by their auth factors. Existing players are looked up in the repository
 * and new players are created there. A single match or a new player gets an encrypted token from
 * the token service, and lookups map to Authorized, PlayerNotFound or AmbiguousPlayers depending
 * on how many players match.
 */
using System.Linq;
using System.Threading.Tasks;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public sealed class AuthService
    {
        private readonly IAuthRepository _repository;
        private readonly AuthTokenService _tokenService;

        public AuthService(
            IAuthRepository repository,
            AuthTokenService tokenService
        )
        {
            _repository = repository;
            _tokenService = tokenService;
        }

        /// <summary>
        ///     Auth exist player.
        /// </summary>
        /// <returns>
        ///     <see cref="Authorized" /> - if only one player with specific auth factors were found.
        ///     <see cref="PlayerNotFound" /> - if no players with specific auth factors were found.
        ///     <see cref="AmbiguousPlayers" /> - if it was found more than one player with specific auth factors.
        /// </returns>
        public async Task<IAuthResult> AuthExist(AuthFactors factors)
        {
            // An empty factor set matches nobody, so the repository is not queried at all.
            if (factors.Count == 0)
            {
                return PlayerNotFound.Instance;
            }
            
            var authorisedPlayers = await _repository.FindPlayersBy(factors);
            if (authorisedPlayers.Count == 0)
            {
                return PlayerNotFound.Instance;
            }

            if (authorisedPlayers.Count == 1)
            {
                // With exactly one match, the token is issued for that player and the factors the
                // repository reports as used are passed through.
                var authorisedPlayer = authorisedPlayers.First();
                var authToken = _tokenService.CreateAuthToken(authorisedPlayer.PlayerId);
                return new Authorized(authorisedPlayer.PlayerId, authToken, authorisedPlayer.UsedFactors);
            }

            return new AmbiguousPlayers(authorisedPlayers);
        }

        public async Task<Authorized> AuthNewPlayer(AuthFactors factors)
        {
            // A player created without factors gets one generated internal factor, so the
            // repository is always given at least one factor.
            if (factors.Count == 0)
            {
                var factor = InternalAuthFactor.Generate();
                factors = new AuthFactors(new[] {factor});
            }
            
            var player = await _repository.CreateNewPlayer(factors);
            var authToken = _tokenService.CreateAuthToken(player.PlayerId);
            return new Authorized(player.PlayerId, authToken, player.UsedFactors);
        }
    }
}
