/*
 * SquadInviteOutcome tracks an outgoing invite for one player in one squad, timing it with a
 * wait-time resolver created at construction. Its remaining time and expiry are derived from that
 * resolver's elapsed time.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    public class SquadInviteOutcome
    {
        private readonly TimeSpan _expirationTimeout;
        private readonly IWaitTimeResolver _timeSinceCreate;
        public readonly PlayerId PlayerId;
        public readonly LobbyId SquadId;

        public SquadInviteOutcome(LobbyId squadId, PlayerId playerId, TimeSpan expirationTimeout,
            IWaitTimeResolverFactory waitTimeResolverFactory)
        {
            PlayerId = playerId;
            _expirationTimeout = expirationTimeout;
            SquadId = squadId;
            // The resolver is created here, so elapsed time counts from construction of the
            // invite.
            _timeSinceCreate = waitTimeResolverFactory.CreateWaitTimeResolver();
        }

        public TimeSpan TimeSinceCreate => _timeSinceCreate.Elapsed;

        public TimeSpan TimeTillExpiration
        {
            get
            {
                var passed = TimeSinceCreate;
                // Clamps to zero rather than going negative. A 60 second timeout with 45 seconds
                // elapsed returns 15 seconds.
                if (passed >= _expirationTimeout) return TimeSpan.Zero;

                return _expirationTimeout - passed;
            }
        }

        public bool IsExpired()
        {
            // Expired exactly when the clamped remaining time reaches zero, so elapsed time equal
            // to the timeout already counts.
            return TimeTillExpiration == TimeSpan.Zero;
        }
    }
}
