/*
 * Case-insensitive tag with a bounded intern cache. ValueOf lowercases the text, so "Gold" and
 * "GOLD" give equal tags. It caches up to CacheCapacity instances, keyed case-insensitively by the
 * original text. Past that limit it returns fresh, uncached instances, which still compare equal
 * by Value.
 */
using System;
using System.Collections.Concurrent;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class Tag
    {
        private const int CacheCapacity = 1000;
        private static readonly ConcurrentDictionary<string, Tag> Cache =
            new ConcurrentDictionary<string, Tag>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Tag hash code.
        /// </summary>
        private readonly int _hc;

        public readonly string Value;

        private Tag(int hc, string value)
        {
            _hc = hc;
            Value = value;
        }

        public static Tag ValueOf(string str)
        {
            Ensure.NotBlank(str, "Tag can't be blank string");
            if (Cache.TryGetValue(str, out var v))
            {
                return v;
            }

            var normal = str.ToLowerInvariant();
            var hc = normal.GetHashCode();
            // Unlocked pre-check: once the cache is full, the lock is skipped and an uncached tag
            // is returned.
            if (Cache.Count >= CacheCapacity)
            {
                return new Tag(hc, normal);
            }

            lock (Cache)
            {
                // Checks again under the lock in case another thread cached the same text in the
                // meantime.
                if (Cache.TryGetValue(str, out v))
                {
                    return v;
                }

                v = new Tag(hc, normal);
                if (Cache.Count >= CacheCapacity)
                {
                    return v;
                }

                // GetOrAdd returns an existing entry if one is already there, so callers get one
                // shared instance per cached key.
                return Cache.GetOrAdd(str, v);
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj is null)
            {
                return false;
            }

            // The runtime type must be exactly Tag before the values are compared.
            if (obj.GetType() != typeof(Tag))
            {
                return false;
            }

            return Equals(this, (Tag)obj);
        }

        public override int GetHashCode()
        {
            return _hc;
        }

        public override string ToString()
        {
            return Value;
        }

        public static bool Equals(Tag x, Tag y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x is null || y is null)
            {
                return false;
            }

            // An ordinal comparison is enough because every Value is already lowercased by
            // ValueOf.
            return string.Equals(x.Value, y.Value, StringComparison.Ordinal);
        }
    }
}
