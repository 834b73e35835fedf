using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using MetaServer;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineManagers;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Talvitec.Meta.Engine.TestKit;
using Talvitec.Meta.Engine.Transport;
using TalvitecJas.Tests.Battle;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    /// <summary>
    /// The meta client as InitializeMetaClientState joins it (JasPlayerManager under the
    /// PlayerManagerHighLevel the screens use), over the meta server's in-memory gateway, signed
    /// in with AuthFactorManager's factors and the server time taken.
    /// </summary>
    internal sealed class MetaClient
    {
        public JasPlayerManager JasPlayerManager { get; private set; }
        public PlayerManagerHighLevel PlayerManager { get; private set; }

        /// <summary>
        /// The meta server's in-memory gateway for one player, as the server makes it (its handlers and hooks), with
        /// the game config that ships (or the one at the path); its options stay open to change.
        /// </summary>
        public static (TestKitGatewayTransport, TestKitGatewayTransportOptions) Gateway(string gameConfigPath = null)
        {
            var scripts = new NeoLuaScriptEngineFactory();
            return new GatewayServer(0, GameConfigFile.Load(gameConfigPath ?? GameConfigFile.DefaultPath, scripts).Model, scripts).CreateGateway();
        }

        /// <summary>
        /// The meta server stand-in on a free loopback port, serving the game config that ships.
        /// </summary>
        public static GatewayServer Server()
        {
            var scripts = new NeoLuaScriptEngineFactory();
            var server = new GatewayServer(0, GameConfigFile.Load(GameConfigFile.DefaultPath, scripts).Model, scripts);
            server.Start();
            return server;
        }

        /// <summary>
        /// Signs in over the in-memory gateway (with the game config at the path, if one is given), which keeps the
        /// last battle result the client saves, or over TCP to the given server.
        /// </summary>
        public static async Task<MetaClient> SignIn(GatewayServer server = null, string gameConfigPath = null)
        {
            IGatewayTransport transport = server == null
                ? new RoomTests.SavedGameResult(Gateway(gameConfigPath).Item1)
                : new GatewayTransport("127.0.0.1", server.Port, MsgPackSerializer.Instance, new DefaultTypeRegistry(),
                    new RcpCodeResolver(), TimeSpan.FromSeconds(5), ChannelCompression.Lz4, null, 3 * 1024 * 1024);
            var cache = new GameConfigCache(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), GameEnvironmentKind.Local);
            var gatewayClient = new GatewayClient(transport, JsonSerializer.Instance, cache);
            var client = new MetaClient();
            client.JasPlayerManager = new JasPlayerManager(
                new AutoReconnectMetaApi(transport, gatewayClient, new PlayerManager(gatewayClient, cache)));

            var analytics = new AnalyticsClient(new CompositeAnalyticsEventStorage(new List<IAnalyticsEventsStorage>()), new AnalyticsSystemTimeFactory());
            var forwarder = new PlayerMetaAnalyticsEventsForwarder(GameEnvironmentKind.Local, () => client.PlayerManager, analytics);
            var time = new TimeProviderManual();
            var coroutines = new CoroutineManager { TimeProvider = time };
            // As InitializeSingularStep, which a purchase needs.
            var singular = new SingularController();
            singular.Initialize();
            client.PlayerManager = new PlayerManagerHighLevel(client.JasPlayerManager, null,
                new ProcessAggregatorsFactory(new ErrorHandler(), coroutines), forwarder, singular, new DateTimeProvider(gatewayClient));

            // As AuthorizePlayerState: sign in, then take the server time.
            await client.PlayerManager.Auth(new AuthFactorManager().GetPlayerAuthFactors());
            var serverTime = coroutines.StartCoroutine(client.PlayerManager.DateTimeProvider.Initialize());
            var clock = Stopwatch.StartNew();
            while (!serverTime.IsCompleted && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                await Task.Delay(1);
                time.Update(0.01f);
            }
            Assert.True(serverTime.IsCompleted, "The server time did not come.");

            return client;
        }
    }
}
