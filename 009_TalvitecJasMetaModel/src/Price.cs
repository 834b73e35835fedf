/*
 * Immutable pairing of a currency and an integer amount with value equality. Two prices are equal
 * when their currencies are equal and their amounts match, whether or not they are the same
 * object.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model
{
    public sealed class Price 
    {
        public readonly Currency Currency;
        public readonly int Amount;

        public Price(Currency currency, int amount)
        {
            Currency = currency;
            Amount = amount;
        }

        private bool Equals(Price other)
        {
            return Currency.Equals(other.Currency) && Amount == other.Amount;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is Price other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The unchecked block lets the multiply by 397 wrap on overflow instead of
                // throwing. Equal prices always hash alike because both parts come from the
                // compared fields.
                return (Currency.GetHashCode() * 397) ^ Amount;
            }
        }
    }
}
