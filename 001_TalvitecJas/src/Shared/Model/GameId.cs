/*
 * Wraps a game id string in a struct so it can't be mixed with other strings; equality, hashing
 * and ToString all defer to the wrapped value.
 */
using System;

namespace Talvitec.Jas.Shared.Model
{
    public struct GameId
    {
        public readonly string Value;
        
        public GameId(string value)
        {
            Value = value;
        }
        
        public bool Equals(GameId other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            return obj is GameId other && Equals(other);
        }

        /// <summary>
        /// Value is null in a default GameId, so hashing one throws; build it with a non-null
        /// string before using it as a key.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }

        public static bool operator ==(GameId x, GameId y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(GameId x, GameId y)
        {
            return !(x == y);
        }
    }
}
