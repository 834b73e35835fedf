/*
 * Wraps a non-blank product id string, and its equality and hash ignore case (ordinal comparison),
 * so ids that differ only in case select the same product.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Jas.Meta.Model.Purchases
{
    public class IapProductId
    {
        public readonly string Value;

        public IapProductId(string value)
        {
            Value = Ensure.NotBlank(value, nameof(value));
        }

        protected bool Equals(IapProductId other)
        {
            return string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An object of a derived type never equals a base instance, even when both hold the
            // same value.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((IapProductId) obj);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
        }
    }
}
