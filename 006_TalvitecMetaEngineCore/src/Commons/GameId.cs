/*
 * Wraps a game identifier string as a value type that compares by its string and converts
 * implicitly to a TransactionId carrying the same string. The constructor passes the value through
 * Ensure.NotBlank.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public readonly struct GameId: IEquatable<GameId>
    {
        public readonly string Value;

        public GameId(string value)
        {
            Value = Ensure.NotBlank(value, nameof(value));
        }
        
        public bool Equals(GameId other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is GameId other && Equals(other);
        }

        public override int GetHashCode()
        {
            // default(GameId) has a null Value, so it hashes to 0 and equals only other defaults.
            return Value?.GetHashCode() ?? 0;
        }

        public static bool operator == (GameId left, GameId right)
        {
            return left.Equals(right);
        }

        public static bool operator != (GameId left, GameId right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return Value;
        }
        
        public static implicit operator TransactionId(GameId gameId)
        {
            return new TransactionId(gameId.Value);
        }
    }
}
