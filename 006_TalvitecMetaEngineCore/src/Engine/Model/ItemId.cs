/*
 * Item identity key built on EitherUnsignedIntStringKey, whose caches the two ValueOf factories
 * use, so equal requests within the cache limits return the same instance. The operators compare
 * with the base Equals, so an index id never equals a symbol id.
 */
using System.Collections.Concurrent;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class ItemId : EitherUnsignedIntStringKey<ItemId>
    {
        private ItemId(int hashCode, string symbolKey) : base(hashCode, symbolKey)
        {
        }

        private ItemId(int value) : base(value)
        {
        }

        public static ItemId ValueOf(string str)
        {
            return ValueOf(str, (hc, key) => new ItemId(hc, key));
        }

        public static ItemId ValueOf(int value)
        {
            return ValueOf(value, a => new ItemId(a));
        }

        public static bool operator ==(ItemId x, ItemId y)
        {
            return Equals(x, y);
        }

        public static bool operator !=(ItemId x, ItemId y)
        {
            return !Equals(x, y);
        }
    }
}
