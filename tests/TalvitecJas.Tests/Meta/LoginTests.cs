using System.Threading.Tasks;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class LoginTests
    {
        /// <summary>
        /// The meta client joined as InitializeMetaClientState joins it, over the in-memory gateway
        /// with the meta server's handlers and game config, then signed in as AuthorizePlayerState
        /// signs in, with the factors it takes from AuthFactorManager.
        /// </summary>
        [Fact]
        public async Task LoginLeavesAnAuthorizedPlayerWithTheGameConfig()
        {
            var client = await MetaClient.SignIn();

            Assert.False(string.IsNullOrEmpty(client.PlayerManager.PlayerState.Id.Value));
            Assert.NotEmpty(client.JasPlayerManager.GetConfig().Value.Characters);
        }
    }
}
