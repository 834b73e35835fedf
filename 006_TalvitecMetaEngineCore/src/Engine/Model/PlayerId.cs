/*
 * Non-blank string identifier for a player, compared with ordinal, case-sensitive string equality.
 */
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public readonly struct PlayerId
    {
        public readonly string Value;

        public PlayerId(string value)
        {
            Value = Ensure.NotBlank(value, nameof(value));
        }

        public bool Equals(PlayerId other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is PlayerId playerId && Equals(playerId);
        }

        public override int GetHashCode()
        {
            // default(PlayerId) skips the constructor check and has a null Value, so hashing it
            // throws NullReferenceException, even though two defaults still compare equal.
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }

        public static bool operator ==(PlayerId x, PlayerId y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(PlayerId x, PlayerId y)
        {
            return !(x == y);
        }
    }
}
