using System;
using System.Collections.Generic;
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
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Talvitec.Meta.Engine.TestKit;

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

        public static async Task<MetaClient> SignIn()
        {
            var (transport, _) = Gateway();
            var cache = new GameConfigCache(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), GameEnvironmentKind.Local);
            var gatewayClient = new GatewayClient(transport, JsonSerializer.Instance, cache);
            var client = new MetaClient();
            client.JasPlayerManager = new JasPlayerManager(
                new AutoReconnectMetaApi(transport, gatewayClient, new PlayerManager(gatewayClient, cache)));

            var analytics = new AnalyticsClient(new CompositeAnalyticsEventStorage(new List<IAnalyticsEventsStorage>()), new AnalyticsSystemTimeFactory());
            var forwarder = new PlayerMetaAnalyticsEventsForwarder(GameEnvironmentKind.Local, () => client.PlayerManager, analytics);
            var time = new TimeProviderManual();
            var coroutines = new CoroutineManager { TimeProvider = time };
            client.PlayerManager = new PlayerManagerHighLevel(client.JasPlayerManager, null,
                new ProcessAggregatorsFactory(new ErrorHandler(), coroutines), forwarder, new SingularController(), new DateTimeProvider(gatewayClient));

            // As AuthorizePlayerState: sign in, then take the server time.
            await client.PlayerManager.Auth(new AuthFactorManager().GetPlayerAuthFactors());
            var serverTime = coroutines.StartCoroutine(client.PlayerManager.DateTimeProvider.Initialize());
            while (!serverTime.IsCompleted)
            {
                await Task.Delay(1);
                time.Update(0.01f);
            }

            return client;
        }
    }
}
