/*
 * Base for identity keys that are either an integer index or a string symbol, where T is the
 * derived key type itself, as ItemId shows. Both ValueOf helpers intern instances: strings go into
 * a case-insensitive dictionary capped at 10000 entries, and integers below 10000 go into a fixed
 * array. Past those limits a fresh instance is made on each call, so keys must be compared with
 * Equals rather than by reference. Index keys compare by number, symbol keys by their lowercased
 * text, and a key of one kind never equals a key of the other.
 */
using System;
using System.Collections.Concurrent;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public class EitherUnsignedIntStringKey<T>
    {
        /// <summary>
        /// Limit for both caches: the number of string entries and the length of the integer array.
        /// </summary>
        private const int CacheCapacity = 10000;

        private static readonly ConcurrentDictionary<string, T> Cache =
            new ConcurrentDictionary<string, T>(StringComparer.OrdinalIgnoreCase);

        private static readonly T[] IndexesCache = new T[CacheCapacity];

        /// <summary>
        /// Both constructors keep this non-negative, and GetHashCode returns it directly.
        /// </summary>
        internal readonly int HashCode;

        public readonly int IndexKey;

        public readonly bool IsIndexKey;

        public readonly string SymbolKey;

        protected EitherUnsignedIntStringKey(int hashCode, string symbolKey)
        {
            IsIndexKey = false;
            // For symbol keys the hash is the lowercased string's hash with its sign removed.
            HashCode = hashCode < 0 ? hashCode * -1 : hashCode;
            SymbolKey = symbolKey;
        }

        protected EitherUnsignedIntStringKey(int value)
        {
            IsIndexKey = true;
            HashCode = value < 0 ? value * -1 : value;
            IndexKey = value;
        }

        /// <summary>
        /// The factory receives the lowercased text, so SymbolKey and AsString never return the
        /// caller's original casing.
        /// </summary>
        protected static T ValueOf(string str, Func<int, string, T> f)
        {
            Ensure.NotBlank(str, "Key can't be blank string");
            if (Cache.TryGetValue(str, out var val))
                return val;
            var lckey = str.ToLowerInvariant();
            var hashCode = lckey.GetHashCode();
            // Once the cache is full, no lock is taken and the new instance is not stored.
            if (Cache.Count >= CacheCapacity)
                return f(hashCode, lckey);
            lock (Cache)
            {
                // The second check under the lock stops two cached instances from being created
                // for one string.
                if (Cache.TryGetValue(str, out val))
                    return val;
                val = f(hashCode, lckey);
                if (Cache.Count >= CacheCapacity)
                    return val; // Skip cache
                return Cache.GetOrAdd(str, val);
            }
        }

        protected static T ValueOf(int value, Func<int, T> f)
        {
            // Only values below CacheCapacity use the array: ValueOf(42, f) is cached in slot 42,
            // while ValueOf(10000, f) builds a new instance on every call.
            if (value >= CacheCapacity)
                return f(value);
            var val = IndexesCache[value];
            if (!(val is null))
                return val;
            // The lock and the re-read keep one instance per slot even when threads race on the
            // first request.
            lock (IndexesCache)
            {
                val = IndexesCache[value];
                if (!(val is null))
                    return val;
                val = f(value);
                IndexesCache[value] = val;
            }

            return val;
        }

        /// <summary>
        /// Throws for symbol keys; AsString below is the matching method for symbol keys and throws
        /// for index keys.
        /// </summary>
        public int AsInt()
        {
            if (IsIndexKey)
                return IndexKey;
            throw new MetaEngineException("Identity is not an index key");
        }

        public string AsString()
        {
            if (!IsIndexKey)
                return SymbolKey;
            throw new MetaEngineException("Identity is not a symbol key");
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj is null) return false;
            // Requires the same runtime type, so keys of two different derived types never compare
            // equal.
            if (obj.GetType() != GetType()) return false;
            return Equals(this, (EitherUnsignedIntStringKey<T>) obj);
        }

        public override int GetHashCode()
        {
            return HashCode;
        }

        public override string ToString()
        {
            return SymbolKey ?? IndexKey.ToString();
        }

        public static bool Equals(EitherUnsignedIntStringKey<T> x, EitherUnsignedIntStringKey<T> y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x is null || y is null)
                return false;
            // Two index keys compare by number, and a mix of kinds is unequal. Two symbol keys
            // compare by ordinal text, which still ignores case because both were lowercased on
            // creation.
            if (x.SymbolKey is null && y.SymbolKey is null)
                return x.IndexKey == y.IndexKey;
            if (x.SymbolKey is null || y.SymbolKey is null)
                return false;
            return string.Equals(x.SymbolKey, y.SymbolKey, StringComparison.Ordinal);
        }
    }
}
