/*
 * Runs the real client stack end to end against a GatewayServer started in-process on loopback.
 * xUnit builds a new instance of this class for each test and disposes it afterwards, so every
 * test gets its own server. Connect builds each connection the same way, and a test opens one
 * connection per device or player it needs. Tests drive authorization, config loading, commands,
 * lobby pushes and the rent-and-buy flow through PlayerManager. Results are read back through
 * JasPlayer views built from the snapshots the server returns.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using MetaServer;
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Talvitec.Meta.Engine.Transport;
using Xunit;

namespace TalvitecMetaEngineClient.Tests
{
    /// <summary>
    /// Against the meta server stand-in on loopback: the client joined as the game
    /// joins it (GatewayTransport with LZ4, GatewayClient with the JSON command serializer,
    /// PlayerManager), and the server serving the config data that ships with 009.
    /// </summary>
    public sealed class MetaServerTests : IDisposable
    {
        /// <summary>
        /// Shared by every Connect call within one test and stopped in Dispose.
        /// </summary>
        private readonly GatewayServer _server;

        public MetaServerTests()
        {
            var scripts = new NeoLuaScriptEngineFactory();
            // The same script factory is handed to the config loader and to the server, so scripts
            // in the config and scripts run by the server use one NeoLua engine factory.
            var config = GameConfigFile.Load(Path.Combine(AppContext.BaseDirectory, GameConfigFile.DefaultPath), scripts);
            // No fixed port is hard-coded here; Connect reads the port back from _server.Port
            // after Start.
            _server = new GatewayServer(0, config.Model, scripts);
            _server.Start();
        }

        public void Dispose() => _server.Dispose();

        private GatewayClient Connect()
        {
            // These are the same transport settings GatewayTransportTests uses, so the MsgPack
            // framing and LZ4 compression checked frame by frame there are what carry these calls.
            var transport = new GatewayTransport("127.0.0.1", _server.Port, MsgPackSerializer.Instance, new DefaultTypeRegistry(),
                new RcpCodeResolver(), TimeSpan.FromSeconds(5), ChannelCompression.Lz4, null, 3 * 1024 * 1024);
            // Commands travel as JSON inside the MsgPack transport. The null config cache is
            // shared with each PlayerManager built in the tests.
            return new GatewayClient(transport, JsonSerializer.Instance, NullGatewayClientConfigCache.Instance);
        }

        [Fact]
        public async Task A_new_player_is_authorized_gets_the_config_and_is_found_again_by_its_token()
        {
            // One generated internal factor stands for one device. Reusing `device` on the second
            // connection is what lets the second Auth find the same player instead of creating
            // one.
            var device = new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() });
            string playerId;
            // This first connection is disposed before the second opens, so the later lookup and
            // the name check run over a fresh connection.
            using (var client = Connect())
            {
                var manager = new PlayerManager(client, NullGatewayClientConfigCache.Instance);
                var player = await manager.Auth(device);
                playerId = player.Id.Value;

                var config = JasGameConfig.CreateFrom(manager.GetConfig().Value);
                // Ties the test to the shipped config: Bastion must have exactly two drop-team
                // faction slots.
                Assert.Equal(2, config.DropTeams.FactionSlots[Faction.Bastion].Count);
                // The client reads a new player read-only: the init command made the items it needs.
                var readOnly = new Player(player.Id, manager.GetConfig(), new EventsRegistry(true), player, Array.Empty<EventEnvelope>());
                // The config is paired with the version the manager reports, the same pairing
                // JasPlayerOf makes.
                Assert.NotNull(new JasPlayer(readOnly, new Versioned<JasGameConfig>(config, manager.GetConfig().Version), null).UpgradeTokensShop);
                var renamed = await manager.ExecuteCommand(new ChangePlayerNameCommand { NewPlayerName = "Neo" });
                Assert.Equal("Neo", renamed.Name);
                // Right after Auth on this connection, the server reports the player as online to
                // other-player queries.
                Assert.True(await client.OtherPlayers.GetOnlinePlayerStatus(player.Id));
            }

            using (var client = Connect())
            {
                // The rename made on the first connection must have been persisted, because a new
                // manager on a new connection reads "Neo".
                var again = await new PlayerManager(client, NullGatewayClientConfigCache.Instance).Auth(device);

                Assert.Equal(playerId, again.Id.Value);
                Assert.Equal("Neo", again.Name);
            }
        }

        /// <summary>
        /// The client's read-only view of a returned player, as 001's JasPlayerManager builds it.
        /// </summary>
        private static JasPlayer JasPlayerOf(PlayerManager manager, PlayerSnapshot snapshot)
        {
            var config = manager.GetConfig();
            // The Player is built from the snapshot with no pending events, so the view shows
            // exactly the state the server returned.
            var player = new Player(snapshot.Id, config, new EventsRegistry(true), snapshot, Array.Empty<EventEnvelope>());
            return new JasPlayer(player, new Versioned<JasGameConfig>(JasGameConfig.CreateFrom(config.Value), config.Version), null);
        }

        /// <summary>
        /// Between two players on the one server: the owner's invite is pushed to the other
        /// player, who joins; the join is pushed to the owner.
        /// </summary>
        [Fact]
        public async Task An_invite_reaches_another_player_whose_join_is_pushed_to_the_owner()
        {
            using var owner = Connect();
            using var friend = Connect();
            var ownerManager = new PlayerManager(owner, NullGatewayClientConfigCache.Instance);
            await ownerManager.Auth(new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() }));
            var friendManager = new PlayerManager(friend, NullGatewayClientConfigCache.Instance);
            var friendPlayer = await friendManager.Auth(new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() }));
            // Both completion sources are hooked up before the lobby is created, so a push that
            // arrives early is not lost. TrySetResult ignores any repeated push.
            var invited = new TaskCompletionSource<LobbyInvitePlayerNotification>();
            friend.Lobby.OnLobbyInviteReceived += n => invited.TrySetResult(n);
            var joined = new TaskCompletionSource<LobbyMemberJoinedNotification>();
            owner.Lobby.OnMemberJoined += n => joined.TrySetResult(n);

            var lobby = await owner.Lobby.Create(new Bundle(), new Bundle(), 2);
            await owner.Lobby.InvitePlayer(lobby.Value.Id, friendPlayer.Id);
            // WaitAsync caps the wait at five seconds, so a missing push fails with
            // TimeoutException rather than hanging the test.
            var invite = await invited.Task.WaitAsync(TimeSpan.FromSeconds(5));
            // The friend joins by the lobby id taken from the pushed invite, not from lobby.Value,
            // so the join also proves the invite carried the right id.
            await friend.Lobby.Join(invite.LobbyId, new Bundle());

            var pushed = await joined.Task.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.Equal(friendPlayer.Id, pushed.MemberId);
        }

        [Fact]
        public async Task A_subscriber_rents_a_weapon_up_to_the_rent_limit_then_buys_it_for_its_price()
        {
            using var client = Connect();
            var manager = new PlayerManager(client, NullGatewayClientConfigCache.Instance);
            await manager.Auth(new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() }));
            // The server is told this receipt is paid for "premium_week" before the client hands
            // it in, so HandleReceipt succeeds and the player becomes the subscriber the rent
            // needs.
            _server.SetReceiptPaid("premium_receipt", "premium_week");
            await manager.HandleReceipt("premium_receipt", "USD", 4.99);

            var rented = JasPlayerOf(manager, await manager.ExecuteCommand(RentWeaponCommand.Create(BlueprintId.ValueOf("gun_shotgun"))));
            var shotgun = rented.Weapons.Single(w => w.Description.Id == BlueprintId.ValueOf("gun_shotgun"));
            Assert.True(shotgun.IsRented());
            // Renting the already rented shotgun again is refused by the server with
            // MetaEngineException.
            await Assert.ThrowsAsync<MetaEngineException>(() =>
                manager.ExecuteCommand(RentWeaponCommand.Create(BlueprintId.ValueOf("gun_shotgun"))));

            // The wallet later ends at 0, which holds only if the purchase cost equals these 300
            // soft plus whatever soft currency a new player starts with.
            await manager.ExecuteCommand(new GrantCurrencyCheatCommand(Currencies.Soft, 300));
            var bought = JasPlayerOf(manager, await manager.ExecuteCommand(BuyRentedItemCommand.Create(shotgun)));

            // The weapon id comes from the rented view, so this checks that the same weapon is now
            // owned rather than rented.
            Assert.False(bought.Weapons.GetWeapon(shotgun.Id).IsRented());
            Assert.Equal(0, bought.Wallet.Get(Currencies.Soft));
        }
    }
}
