/*
 * Mutable settings for TestKitGatewayTransport; every field has a default, so tests set only what
 * they need.
 */
using System;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Api.Protocol.Auth;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;


namespace Talvitec.Meta.Engine.TestKit
{
    public class TestKitGatewayTransportOptions
    {
        public bool InvalidatePlayerGameConfig;
        public TimeSpan ConnectionTime = TimeSpan.FromMilliseconds(500);
        public Maybe<Exception> ConnectionException = Maybe<Exception>.None;
        public Range<TimeSpan> LagTime = new(TimeCompanion.Millis(100), TimeCompanion.Millis(600));
        /// <summary>
        /// Seeds the transport's in-memory config repository at construction, so assigning a new
        /// value afterwards does not affect that transport.
        /// </summary>
        public Versioned<GameConfig> GameConfig = new(Core.Engine.Model.GameConfig.Empty, new Version(1));
        public TimeSpan GameConfigRefreshPeriod = TimeSpan.FromMinutes(1);

        /// <summary>
        /// The field initializer runs per instance, so each options object gets its own random
        /// player id and token; with Authorized set to null, authorization starts no session.
        /// </summary>
        public AuthorizeRpc.Response AuthResponse = new AuthorizeRpc.Response
        {
            Authorized = new AuthorizeRpc.AuthorizedResponse()
            {
                PlayerId = Guid.NewGuid().ToString(),
                AuthToken = Guid.NewGuid().ToString(),
                UsedFactors = Array.Empty<AuthorizeRpc.AuthFactor>()
            }
        };

        /// <summary>
        /// Passed to each new PlayerSession as savePlayerSnapshotStep.
        /// </summary>
        public int PlayerSnapshotStep = 10;
    }
}
