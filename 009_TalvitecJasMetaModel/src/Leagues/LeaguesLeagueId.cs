/*
 * Value-type identifier for a league, compared by its lowercased string. Ensure.NotBlank checks
 * the input with the given message first, so "Silver" and "SILVER" produce equal ids with equal
 * hash codes. The == and != operators go through Equals, so two nulls compare equal and a null
 * never equals a real id.
 */
using System;
using System.Diagnostics;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    [DebuggerDisplay("LeagueId({Value})")]
    public sealed class LeaguesLeagueId : IEquatable<LeaguesLeagueId>
    {
        public readonly string Value;

        public LeaguesLeagueId(string value)
        {
            Value = Ensure.NotBlank(value, "League identfier can't be null or blank string").ToLower();
        }

        public bool Equals(LeaguesLeagueId other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            return ReferenceEquals(this, other) || Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is LeaguesLeagueId && Equals((LeaguesLeagueId) obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(LeaguesLeagueId left, LeaguesLeagueId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LeaguesLeagueId left, LeaguesLeagueId right)
        {
            return !Equals(left, right);
        }
    }
}
