using System;
using System.IO;
using System.Threading.Tasks;
using MetaServer;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Talvitec.Meta.Engine.TestKit;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class LoginTests
    {
        /// <summary>
        /// The meta client joined as InitializeMetaClientState joins it, over the in-memory gateway
        /// with the meta server's handlers and game config, then signed in with the factors
        /// AuthorizePlayerState takes from AuthFactorManager.
        /// </summary>
        [Fact]
        public async Task LoginLeavesAnAuthorizedPlayerWithTheGameConfig()
        {
            var scripts = new NeoLuaScriptEngineFactory();
            var commands = new CommandsExecutor();
            commands.AddHandlersFrom(typeof(GatewayServer));
            commands.AddDefaultHandlers();
            var options = new TestKitGatewayTransportOptions
            {
                ConnectionTime = TimeSpan.Zero,
                LagTime = new Range<TimeSpan>(TimeSpan.Zero, TimeSpan.Zero),
                GameConfig = GameConfigFile.Load(GameConfigFile.DefaultPath, scripts).Model,
            };
            var transport = new TestKitGatewayTransport(commands, new HooksExecutor(), JsonSerializer.Instance, scripts, options);
            var cache = new GameConfigCache(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), GameEnvironmentKind.Local);
            var gatewayClient = new GatewayClient(transport, JsonSerializer.Instance, cache);
            var jasPlayerManager = new JasPlayerManager(
                new AutoReconnectMetaApi(transport, gatewayClient, new PlayerManager(gatewayClient, cache)));

            var player = await jasPlayerManager.Auth(new AuthFactorManager().GetPlayerAuthFactors());

            Assert.False(string.IsNullOrEmpty(player.Id.Value));
            Assert.NotEmpty(jasPlayerManager.GetConfig().Value.Characters);
        }
    }
}
