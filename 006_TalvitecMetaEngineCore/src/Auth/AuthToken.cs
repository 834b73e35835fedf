/*
 * Represents a plain auth token made of a player id and a UTC creation time. Its text form is
 * "id|ticks", which Parse reads back, and it can check its expiry against a given duration.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public sealed class AuthToken
    {
        public readonly DateTime CreatedAt;
        public readonly PlayerId PlayerId;

        public AuthToken(PlayerId playerId, DateTime createdAt)
        {
            PlayerId = playerId;
            CreatedAt = createdAt;
        }

        public static Try<AuthToken> Parse(string str)
        {
            // Blank input, a string without exactly one '|' separator and non-numeric ticks all
            // fail with the same format error. For example, "p1|100" parses to player "p1" created
            // at 100 ticks UTC, while "a|b|100" fails because the extra '|' makes three parts.
            if (string.IsNullOrWhiteSpace(str))
            {
                return Try.Fail<AuthToken>(new MetaEngineException("Wrong AuthToken format."));
            }
            
            var parts = str.Split('|');
            if (parts.Length != 2)
            {
                return Try.Fail<AuthToken>(new MetaEngineException("Wrong AuthToken format."));
            }

            if (!long.TryParse(parts[1], out var ticks))
            {
                return Try.Fail<AuthToken>(new MetaEngineException("Wrong AuthToken format."));
            }

            var playerId = new PlayerId(parts[0]);
            var dateTime = new DateTime(ticks, DateTimeKind.Utc);
            return Try.Success(new AuthToken(playerId, dateTime));
        }

        public bool IsExpired(DateTime now, TimeSpan duration)
        {
            var elapsed = now - CreatedAt;
            // A creation time later than now counts as expired. Otherwise the check is inclusive:
            // a token created at 10:00 with a one-hour duration is expired from exactly 11:00.
            if (elapsed < TimeSpan.Zero) return true;

            return elapsed >= duration;
        }

        public override string ToString()
        {
            return $"{PlayerId.Value}|{CreatedAt.Ticks}";
        }
    }
}
