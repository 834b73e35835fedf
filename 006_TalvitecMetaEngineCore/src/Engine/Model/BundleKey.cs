/*
 * Keys for bundle entries, made either from a string or from an int. Both forms go through the
 * base class's ValueOf helpers, each given a factory for its form, and implicit conversions let
 * plain strings and ints be used as keys. BundleKeyComparer gives dictionaries key equality and
 * the hash stored in the base class.
 */
using System.Collections.Generic;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class BundleKey : EitherUnsignedIntStringKey<BundleKey> {
        public BundleKey(int hashCode, string symbolKey) : base(hashCode, symbolKey) {}
        private BundleKey(int value) : base(value) {}

        public static BundleKey ValueOf(string str) {
            return ValueOf(str, (hc, key) => new BundleKey(hc, key));
        }

        public static BundleKey ValueOf(int value) {
            return ValueOf(value, intValue => new BundleKey(intValue));
        }

        public static implicit operator BundleKey(string str) {
            return ValueOf(str);
        }

        public static implicit operator BundleKey(int value) {
            return ValueOf(value);
        }

        /// <summary>
        /// Routes == through Equals, so two separate key instances with the same content compare as
        /// their Equals decides, not by reference.
        /// </summary>
        public static bool operator ==(BundleKey x, BundleKey y) {
            return Equals(x, y);
        }

        public static bool operator !=(BundleKey x, BundleKey y) {
            return !Equals(x, y);
        }
    }

    public sealed class BundleKeyComparer : IEqualityComparer<BundleKey> {
        private BundleKeyComparer() {}

        public bool Equals(BundleKey x, BundleKey y) {
            return BundleKey.Equals(x, y);
        }

        /// <summary>
        /// Returns the stored HashCode instead of recomputing it, which keeps dictionary lookups
        /// cheap.
        /// </summary>
        public int GetHashCode(BundleKey obj) {
            return obj.HashCode;
        }

        /// <summary>
        /// The only instance, since the constructor is private.
        /// </summary>
        public static readonly BundleKeyComparer Instance = new BundleKeyComparer();
    }
}
