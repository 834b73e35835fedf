/*
 * Value-type identifier for a league division, compared by its lowercased string. Ensure.NotBlank
 * checks the input with the given message before lowercasing, so "Gold1" and "gold1" produce equal
 * ids with equal hash codes. The == and != operators route through Equals, so two null references
 * compare equal and a null never equals a real id.
 */
using System;
using System.Diagnostics;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    [DebuggerDisplay("LeaguesDivisionId({Value})")]
    public sealed class LeaguesDivisionId : IEquatable<LeaguesDivisionId>
    {
        public readonly string Value;

        public LeaguesDivisionId(string value)
        {
            Value = Ensure.NotBlank(value, "Division identifier can't be null or empty string").ToLower();
        }

        public bool Equals(LeaguesDivisionId other)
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

            return obj is LeaguesDivisionId && Equals((LeaguesDivisionId) obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(LeaguesDivisionId left, LeaguesDivisionId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LeaguesDivisionId left, LeaguesDivisionId right)
        {
            return !Equals(left, right);
        }
    }
}
