/*
 * SquadInviteIncome describes an incoming squad invite, with a creation time and timeout measured
 * against DateTime.UtcNow, and SquadInviteIncomeId gives it an integer identity. Equality, hashing
 * and ToString of the id rest only on Value.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    public readonly struct SquadInviteIncomeId : IEquatable<SquadInviteIncomeId>
    {
        public readonly int Value;

        public SquadInviteIncomeId(int value)
        {
            Value = value;
        }

        public bool Equals(SquadInviteIncomeId other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is SquadInviteIncomeId other && Equals(other);
        }

        public override int GetHashCode()
        {
            // The int itself serves as the hash, so ids equal by Value always hash alike.
            return Value;
        }

        public static bool operator ==(SquadInviteIncomeId left, SquadInviteIncomeId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(SquadInviteIncomeId left, SquadInviteIncomeId right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return $"SquadInviteIncomeId({Value})";
        }
    }

    public class SquadInviteIncome
    {
        public readonly TimeSpan ExpirationTimeout;
        public readonly SquadInviteIncomeId Id;
        public readonly DateTime CreatedAt;
        public readonly PlayerId InvitingPlayerId;
        public readonly string InvitingPlayerName;
        public readonly LobbyId SquadId;

        public SquadInviteIncome(SquadInviteIncomeId id, LobbyId squadId, DateTime createdAt, TimeSpan expirationTimeout,
            PlayerId invitingPlayerId, string invitingPlayerName)
        {
            SquadId = squadId;
            CreatedAt = createdAt;
            ExpirationTimeout = expirationTimeout;
            InvitingPlayerId = invitingPlayerId;
            InvitingPlayerName = invitingPlayerName;
            Id = id;
        }

        /// <summary>
        /// Clamps to zero both when the clock reads at or before CreatedAt and once expired.
        /// Created 30 seconds long, read 12 seconds later, it gives 18 seconds.
        /// </summary>
        public TimeSpan TimeTillExpire
        {
            get
            {
                // CreatedAt is compared with UTC now, so it must be a UTC value for the
                // subtraction to be meaningful.
                var now = DateTime.UtcNow;
                if (now <= CreatedAt) 
                    return TimeSpan.Zero;
                if (IsExpired())
                    return TimeSpan.Zero;

                var passed = now - CreatedAt;
                return ExpirationTimeout - passed;
            }
        }

        /// <summary>
        /// Computed from the same two fields as IsExpired, without reading the clock.
        /// </summary>
        public DateTime ExpirationTime => CreatedAt + ExpirationTimeout;

        public bool IsExpired()
        {
            // Uses >=, so the invite counts as expired exactly at the timeout. A zero timeout
            // expires it at once.
            return DateTime.UtcNow - CreatedAt >= ExpirationTimeout;
        }
    }
}
