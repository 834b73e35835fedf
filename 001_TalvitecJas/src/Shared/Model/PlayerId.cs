/*
 * Wraps a player's id string in an equatable struct; two ids are equal exactly when their strings
 * are equal, and ToString returns the raw string.
 */
namespace Talvitec.Jas.Shared.Model
{
    public struct PlayerId : System.IEquatable<PlayerId>
    {
        public readonly string Value;

        public PlayerId(string value)
        {
            Value = value;
        }

        public bool Equals(PlayerId other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            return obj is PlayerId other && Equals(other);
        }

        /// <summary>
        /// A default PlayerId holds a null Value and throws here, though == between two defaults is
        /// still true.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }

        public static bool operator ==(PlayerId left, PlayerId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(PlayerId left, PlayerId right)
        {
            return !left.Equals(right);
        }
    }
}
