/*
 * Tests AuthService and BindPlayerService over an in-memory auth repository. xUnit makes a new
 * instance per test, so each test starts with an empty repository and new token settings. The
 * tests cover finding a new player again by its factor, a token round trip with a long player id,
 * an unknown factor, factors that match two players, and binding a second factor kind to a player.
 */
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory;
using Xunit;

namespace TalvitecMetaEngineCore.Tests
{
    public class AuthServiceTests
    {
        /// <summary>
        /// Within a test, this one service both creates and decrypts every token.
        /// </summary>
        private readonly AuthTokenService _tokens = new AuthTokenService(AuthTokenSettings.Generate());
        private readonly InMemoryAuthRepository _repository = new InMemoryAuthRepository();

        [Fact]
        public async Task NewPlayerIsFoundAgainByItsFactor()
        {
            var auth = new AuthService(_repository, _tokens);

            // Even when given no factors, AuthNewPlayer returns exactly one generated
            // InternalAuthFactor in UsedFactors, which Single asserts.
            var created = await auth.AuthNewPlayer(AuthFactors.Empty);
            var factor = Assert.IsType<InternalAuthFactor>(created.UsedFactors.Single());

            var found = Assert.IsType<Authorized>(
                await auth.AuthExist(new AuthFactors(new[] {new InternalAuthFactor(factor.Value)})));
            Assert.Equal(created.PlayerId, found.PlayerId);
            Assert.Equal(created.PlayerId, _tokens.DecryptAuthToken(found.AuthToken).PlayerId);
        }

        [Fact]
        public void TokenOfALongPlayerIdDecryptsToThatPlayer()
        {
            // A 600-character id checks that the token carries a long player id whole.
            var playerId = new PlayerId(new string('p', 600));

            Assert.Equal(playerId, _tokens.DecryptAuthToken(_tokens.CreateAuthToken(playerId)).PlayerId);
        }

        [Fact]
        public async Task UnknownFactorFindsNoPlayer()
        {
            var auth = new AuthService(_repository, _tokens);
            // A player already exists, so PlayerNotFound comes from a factor mismatch and not from
            // an empty repository.
            await auth.AuthNewPlayer(AuthFactors.Empty);

            var result = await auth.AuthExist(new AuthFactors(new[] {InternalAuthFactor.Generate()}));

            Assert.Same(PlayerNotFound.Instance, result);
        }

        [Fact]
        public async Task FactorsOfTwoPlayersAreAmbiguous()
        {
            var auth = new AuthService(_repository, _tokens);
            var first = await auth.AuthNewPlayer(AuthFactors.Empty);
            var second = await auth.AuthNewPlayer(AuthFactors.Empty);

            // With one factor from each of two players, the result is AmbiguousPlayers listing
            // both, rather than one of them being picked.
            var result = await auth.AuthExist(new AuthFactors(first.UsedFactors.Concat(second.UsedFactors).ToList()));

            Assert.Equal(2, Assert.IsType<AmbiguousPlayers>(result).Players.Count);
        }

        [Fact]
        public async Task BindAddsOnlyAFactorOfAKindThePlayerLacks()
        {
            var auth = new AuthService(_repository, _tokens);
            var player = await auth.AuthNewPlayer(AuthFactors.Empty);
            var bind = new BindPlayerService(_repository);
            var google = new AuthFactors(new[] {new GoogleAuthFactor("g-1")});

            Assert.True(await bind.Bind(player.PlayerId, google));
            // A second Google factor with a different value is refused with false, not an
            // exception, because the player already holds one of that kind.
            Assert.False(await bind.Bind(player.PlayerId, new AuthFactors(new[] {new GoogleAuthFactor("g-2")})));

            // The first bound factor alone now authorizes the same player.
            var found = Assert.IsType<Authorized>(await auth.AuthExist(google));
            Assert.Equal(player.PlayerId, found.PlayerId);
        }
    }
}
