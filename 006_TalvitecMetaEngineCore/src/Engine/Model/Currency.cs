/*
 * Interns currencies by name: ValueOf hands back one shared instance per name, ignoring letter
 * case, and stores the name in lower case. Equality and hashing use the lowercased Name, so "Gold"
 * and "GOLD" give equal values even when they are separate instances.
 */
using System;
using System.Collections.Concurrent;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class Currency : IEquatable<Currency>
    {
        /// <summary>
        /// Keyed case-insensitively, so every spelling of a name maps to the same cached instance.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Currency> Cache =
            new ConcurrentDictionary<string, Currency>(StringComparer.OrdinalIgnoreCase);

        public readonly string Name;

        private Currency(string name)
        {
            Name = name.ToLowerInvariant();
        }

        public bool Equals(Currency other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Name == other.Name;
        }

        public static Currency ValueOf(string name)
        {
            Ensure.NotBlank(name, nameof(name));
            // Lock-free fast path for names already in the cache.
            if (Cache.TryGetValue(name, out var val))
                return val;
            // The lock and the second lookup keep two threads from building separate instances for
            // a new name; GetOrAdd still returns whichever instance ends up stored.
            lock (Cache)
            {
                if (Cache.TryGetValue(name, out val))
                    return val;
                val = new Currency(name);
                return Cache.GetOrAdd(name, val);
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is Currency dd && Equals(dd);
        }

        public override int GetHashCode()
        {
            // Hashes the lowercased Name, which matches what Equals compares.
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        public static bool operator ==(Currency left, Currency right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Currency left, Currency right)
        {
            return !Equals(left, right);
        }
    }
}
