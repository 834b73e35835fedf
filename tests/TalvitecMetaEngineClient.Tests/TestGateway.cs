/*
 * Builds a self-contained client gateway for tests. It has a command executor that knows only
 * ChangePlayerNameCommand, a transport with no connection or lag delay, and a config at version 7.
 * GatewayClient and PlayerManager share one config cache. The parts are public fields so tests can
 * queue server data on Transport and read expected values from Options.
 */
using System;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.TestKit;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace TalvitecMetaEngineClient.Tests
{
    /// <summary>
    /// The client joined as the game joins it (GatewayClient with the JSON command serializer,
    /// then PlayerManager), over the in-memory TestKitGatewayTransport instead of TCP.
    /// </summary>
    public sealed class TestGateway : IDisposable
    {
        public readonly TestKitGatewayTransportOptions Options;
        public readonly TestKitGatewayTransport Transport;
        public readonly GatewayClient Client;
        public readonly PlayerManager Player;

        public TestGateway(GameConfig gameConfig = null, IGatewayClientConfigCache cache = null)
        {
            // A null cache becomes the null cache instance, and that one object goes to both
            // Client and Player.
            cache ??= NullGatewayClientConfigCache.Instance;
            var commands = new CommandsExecutor();
            // This is the only command registered; any other command sent through Player has no
            // handler here.
            commands.RegisterCommand<ChangePlayerNameCommand, ChangePlayerNameCommandHandler>();

            // A zero ConnectionTime and a zero-width LagTime range make connections and replies
            // immediate.
            Options = new TestKitGatewayTransportOptions
            {
                ConnectionTime = TimeSpan.Zero,
                LagTime = new Range<TimeSpan>(TimeSpan.Zero, TimeSpan.Zero),
                GameConfig = new Versioned<GameConfig>(gameConfig ?? GameConfig.Empty, new Version(7)),
            };
            Transport = new TestKitGatewayTransport(commands, new HooksExecutor(), JsonSerializer.Instance, options: Options);
            Client = new GatewayClient(Transport, JsonSerializer.Instance, cache);
            Player = new PlayerManager(Client, cache);
        }

        /// <summary>
        /// Only Client is disposed; Transport and Player have no cleanup of their own here.
        /// </summary>
        public void Dispose() => Client.Dispose();
    }
}
