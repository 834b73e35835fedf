/*
 * Non-blank string identifier for a transaction, compared with ordinal string equality. Generate
 * makes a new one from a random GUID.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public readonly struct TransactionId
    {
        public readonly string Value;

        public static TransactionId Generate()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            return new TransactionId(Guid.NewGuid().ToString("N"));
        }

        public TransactionId(string value)
        {
            Value = Ensure.NotBlank(value, nameof(value));
        }

        public bool Equals(TransactionId other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is TransactionId transactionId && Equals(transactionId);
        }

        /// <summary>
        /// default(TransactionId) has a null Value, so hashing it throws NullReferenceException.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }

        public static bool operator ==(TransactionId x, TransactionId y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(TransactionId x, TransactionId y)
        {
            return !(x == y);
        }
    }
}
