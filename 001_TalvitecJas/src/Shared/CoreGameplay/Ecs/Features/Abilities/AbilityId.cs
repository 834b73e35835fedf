/*
 * Immutable, non-blank string identifier for an ability, whose equality and hash code both use
 * ordinal comparison that ignores case.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public sealed class AbilityId : IEquatable<AbilityId>
    {
        public readonly string Value;

        public AbilityId(string value)
        {
            // The constructor passes the value through Ensure.NotBlank, so every instance carries
            // a usable string.
            Value = Ensure.NotBlank(value, nameof(value));
        }

        public bool Equals(AbilityId other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Case is ignored, so "Jump" and "jump" count as the same ability.
            return string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || obj is AbilityId other && Equals(other);
        }

        public override int GetHashCode()
        {
            // The hash uses the same case-insensitive comparer as Equals, so ids that are equal
            // land in the same dictionary bucket.
            return Value != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Value) : 0;
        }

        public override string ToString() => Value;

        /// <summary>
        /// Calls the static object.Equals, which handles null on either side before it reaches the
        /// override.
        /// </summary>
        public static bool operator ==(AbilityId left, AbilityId right) => Equals(left, right);

        public static bool operator !=(AbilityId left, AbilityId right) => !Equals(left, right);
    }
}
