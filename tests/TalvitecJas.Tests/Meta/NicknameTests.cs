using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class NicknameTests
    {
        /// <summary>
        /// The command ChangeNicknameController sends through the player manager once the dialog
        /// is accepted.
        /// </summary>
        [Fact]
        public async Task ChangedNicknameIsThePlayersName()
        {
            var client = await MetaClient.SignIn();

            var player = await client.PlayerManager.ExecuteCommand(new ChangePlayerNameCommand { NewPlayerName = "Nova" });

            Assert.Equal("Nova", player.Name);
            Assert.Equal("Nova", (await client.PlayerManager.Get(forceSync: true)).Name);
        }
    }
}
