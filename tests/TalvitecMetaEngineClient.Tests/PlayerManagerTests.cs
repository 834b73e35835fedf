/*
 * Drives PlayerManager and GatewayClient through TestGateway's in-memory transport in one ordered
 * scenario. The scenario covers authorization, config, a command with a caller-chosen transaction
 * id, transaction lookup, server time and other players' profiles. Steps depend on order: the
 * rename must run before Get and FindTransaction can see it. Server-side data such as time and
 * profiles is queued directly on the test transport just before the call that reads it.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.TestKit;
using Xunit;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace TalvitecMetaEngineClient.Tests
{
    /// <summary>
    /// The gateway client over the in-memory test gateway.
    /// </summary>
    public class PlayerManagerTests
    {
        /// <summary>
        /// Each call makes a new device, so each Auth creates a new player.
        /// </summary>
        private static AuthFactors NewDevice() => new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() });

        [Fact]
        public async Task Authorize_load_player_and_config_execute_a_command_then_ask_time_and_profiles()
        {
            // A rifle blueprint with damage 12 makes the config read back below provably the one
            // given to the gateway.
            var weapon = new BlueprintBuilder().WithId("rifle").AddAttribute((BundleKey)"damage", (BundleValue)12).Build();
            using var gateway = new TestGateway(GameConfig.Empty.AddBlueprint(weapon));

            var player = await gateway.Player.Auth(NewDevice());

            Assert.Equal(gateway.Options.AuthResponse.Authorized.PlayerId, player.Id.Value);
            // Version 7 is the version TestGateway assigns to its config, and the player reports
            // that same version.
            Assert.Equal(new Version(7), player.GameConfigVersion);
            var config = gateway.Player.GetConfig();
            Assert.Equal(new Version(7), config.Version);
            Assert.Equal(12, config.Value.Blueprints.GetById(BlueprintId.ValueOf("rifle")).Get((BundleKey)"damage").AsInt());

            var transactionId = TransactionId.Generate();
            var renamed = await gateway.Player.ExecuteCommand(new ChangePlayerNameCommand { NewPlayerName = "Neo" }, transactionId);

            Assert.Equal("Neo", renamed.Name);
            Assert.Equal("Neo", (await gateway.Player.Get()).Name);
            // The transaction is stored under the id the caller passed in. Its events include the
            // BundleSetValueEvent produced by the rename.
            Assert.True((await gateway.Player.FindTransaction(transactionId)).TryGet(out var transaction));
            Assert.Contains(transaction.Events, e => e.Event is BundleSetValueEvent);
            // A freshly generated, unused id finds no transaction.
            Assert.False((await gateway.Player.FindTransaction(TransactionId.Generate())).TryGet(out _));

            var serverNow = new DateTime(2026, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            // Server time is taken from the transport's queued TimeSequence, so exactly the
            // enqueued value comes back.
            gateway.Transport.TimeSequence.Enqueue(serverNow);
            Assert.Equal(serverNow, await gateway.Client.Player.GetSystemDateTime());

            var friend = new PlayerId("friend");
            gateway.Transport.SetExternalPlayerPublicProfile(friend, "Trinity", true, new Bundle { [(BundleKey)"level"] = (BundleValue)9 });
            // "stranger" has no profile, so the result holds only the friend; unknown ids are left
            // out rather than raising an error.
            var profiles = await gateway.Client.OtherPlayers.GetPlayers(new[] { friend, new PlayerId("stranger") });
            Assert.Single(profiles);
            Assert.Equal("Trinity", profiles[friend].Profile.PlayerName);
            Assert.Equal(9, profiles[friend].Profile.PlayerPublicData.Get((BundleKey)"level").AsInt());
        }
    }
}
