/*
 * Interns blueprint identifiers. ValueOf lower-cases the input and hands out a shared instance
 * from a case-insensitive cache; once the cache holds 5,000 entries it returns fresh, uncached
 * instances instead. Equality compares the lowered Value ordinally, and the hash is computed once
 * from the same lowered string. As a result, ids that differ only in case are equal and hash
 * alike, whether or not they came from the cache.
 */
using System;
using System.Collections.Concurrent;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class BlueprintId {
        /// <summary>
        /// A soft limit: because of races the count can briefly go past it, and it only stops new
        /// entries from being added.
        /// </summary>
        private const int CacheCapacity = 5_000;

        /// <summary>
        /// Keyed by the caller's original spelling with OrdinalIgnoreCase, so "Foo" and "foo" find
        /// the same entry.
        /// </summary>
        private static readonly ConcurrentDictionary<string, BlueprintId> Cache =
            new ConcurrentDictionary<string, BlueprintId>(StringComparer.OrdinalIgnoreCase);

        public readonly string Value;
        private readonly int _hc;

        private BlueprintId(int hc, string value) {
            _hc = hc;
            Value = value;
        }

        public static BlueprintId ValueOf(string str) {
            Ensure.NotBlank(str, "Blueprint identifier can't be null or blank string");

            // Lock-free fast path for ids that are already cached.
            if (Cache.TryGetValue(str, out var fromCache)) {
                return fromCache;
            }

            var lower = str.ToLowerInvariant();
            // The hash comes from the lowered string, so it agrees with Equals, which compares the
            // lowered Value.
            var hc = lower.GetHashCode();

            // В данном случае точность нам не важна, потому что из-за гонок может быть создано несколько экземпляров
            if (Cache.Count >= CacheCapacity) {
                return new BlueprintId(hc, lower);
            }

            // Creation is serialised under the lock; the re-check inside catches an entry another
            // thread added while this one waited.
            lock (Cache) {
                if (Cache.TryGetValue(str, out fromCache)) {
                    return fromCache;
                }

                var instance = new BlueprintId(hc, lower);
                if (Cache.Count >= CacheCapacity) {
                    return instance;
                }

                // GetOrAdd still returns any entry already stored for this key, so callers of one
                // spelling share a single instance.
                return Cache.GetOrAdd(str, instance);
            }
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (ReferenceEquals(obj, null)) {
                return false;
            }

            // An exact type check is enough here because the class is sealed.
            if (obj.GetType() != typeof(BlueprintId)) {
                return false;
            }

            return Equals(this, (BlueprintId) obj);
        }

        public override int GetHashCode() {
            return _hc;
        }

        public override string ToString() {
            return Value;
        }

        public static bool Equals(BlueprintId x, BlueprintId y) {
            if (ReferenceEquals(x, y)) {
                return true;
            }

            if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) {
                return false;
            }

            return string.Equals(x.Value, y.Value, StringComparison.Ordinal);
        }

        public static bool operator ==(BlueprintId x, BlueprintId y) {
            return Equals(x, y);
        }

        public static bool operator !=(BlueprintId x, BlueprintId y) {
            return !Equals(x, y);
        }
    }
}
