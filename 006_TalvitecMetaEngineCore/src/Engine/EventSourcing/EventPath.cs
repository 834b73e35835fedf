/*
 * Models slash-separated, case-insensitive paths such as "/units/I3" that name event sources,
 * built by appending name or index parts to a parent, starting from Root. Combine and the /
 * operators intern their results in two concurrent caches, one keyed by (parent, part) and one by
 * full string, so repeated combinations return the same instance until the caches reach capacity.
 * After that, combinations build fresh, uncached paths that still compare equal by string. Parse
 * splits a string on slashes and replays it through Combine, checking the string cache first.
 * Equality and hashing both use the path string under ordinal case-insensitive rules.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.EventSourcing
{
    public sealed class EventPath: IEquatable<EventPath>
    {
        /// <summary>
        /// Root has no parent and an empty string, so its children print as "/name" rather than
        /// "//name".
        /// </summary>
        public static readonly EventPath Root = new EventPath(None, string.Empty);

        const string Delimiter = "/";
        const int CacheCapacity = 100000;

        /// <summary>
        /// Created lazily per thread in Parse, so concurrent parses never share one builder.
        /// </summary>
        [ThreadStatic]
        static StringBuilder ReusableStringBuilder;
        
        readonly string _str;
        
        static readonly object SyncRoot = new object();
        /// <summary>
        /// Filled only by Combine and keyed by the built string, such as "/a/I3"; the ignore-case
        /// comparer lets a lookup of "/A/I3" find the same entry.
        /// </summary>
        static readonly ConcurrentDictionary<string, EventPath> ByString = new ConcurrentDictionary<string, EventPath>(StringComparer.OrdinalIgnoreCase);
        static readonly ConcurrentDictionary<CombineCacheKey, EventPath> ByKey = new ConcurrentDictionary<CombineCacheKey, EventPath>(new CombineCacheKeyComparer());

        static readonly Maybe<EventPath> None = Maybe<EventPath>.None;

        EventPath(Maybe<EventPath> parent, string str)
        {
            Parent = parent;
            _str = str;
        }
        
        public readonly Maybe<EventPath> Parent;
        
        public bool Equals(EventPath other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares only the built strings, so "/A" and "/a" are equal.
            return string.Equals(_str, other._str, StringComparison.OrdinalIgnoreCase);
        }

        public static EventPath Combine(EventPath parent, EventPathPart child)
        {
            Ensure.NotNull(parent, nameof(parent));
            Ensure.NotNull(child, nameof(child));

            var key = new CombineCacheKey(parent, child);

            // Fast path without locking for combinations already cached.
            if (ByKey.TryGetValue(key, out var result))
            {
                return result;
            }

            // Once 100000 entries exist, new combinations are built without caching or locking.
            if (ByKey.Count >= CacheCapacity)
            {
                var parentMaybe = Maybe.Some(parent);
                var str = ToString(parentMaybe, child);
                return new EventPath(parentMaybe, str);
            }

            lock (SyncRoot)
            {
                // Checked again under the lock because another thread may have added the key
                // between the first lookup and taking the lock.
                if (ByKey.TryGetValue(key, out result))
                {
                    return result;
                }
                
                var parentMaybe = Maybe.Some(parent);
                var str = ToString(parentMaybe, child);
                result = new EventPath(parentMaybe, str);

                // Entries are added only under this lock, so this count is exact and the cache
                // never grows past the limit.
                if (ByKey.Count >= CacheCapacity)
                {
                    return result;
                }

                ByKey.GetOrAdd(key, result);
                // ByString is filled only here, so the fast path in Parse works only for strings
                // that Combine has already produced.
                ByString.GetOrAdd(str, result);

                return result;
            }
        }

        public static EventPath Parse(string path)
        {
            Ensure.NotBlank(path, nameof(path));

            // Input that differs from the built form misses here, e.g. "a/b" without the leading
            // slash; it then goes through Combine, which still reuses cached combinations.
            if (ByString.TryGetValue(path, out var result))
            {
                return result;
            }

            var sb = ReusableStringBuilder;

            if (sb is null)
            {
                sb = new StringBuilder();
                ReusableStringBuilder = sb;
            }

            result = Root;
            sb.Clear();

            // Empty segments are skipped, so "/a//b/" parses the same as "/a/b", and "/" alone
            // returns Root.
            foreach (var c in path)
            {
                if (c == '/')
                {
                    if (sb.Length > 0)
                    {
                        result = Combine(result, ParseEventPathPart(sb));
                    }

                    sb.Clear();
                }
                else
                {
                    sb.Append(c);
                }
            }

            if (sb.Length > 0)
            {
                result = Combine(result, ParseEventPathPart(sb));
            }

            return result;
        }

        /// <summary>
        /// A segment of 'I' followed only by decimal digits becomes an index part: "I42" gives 42,
        /// and "I" alone gives 0. Any other segment is a name.
        /// </summary>
        static EventPathPart ParseEventPathPart(StringBuilder sb)
        {
            var isIndex = sb[0] == 'I';
            for (var i = 1; isIndex && i < sb.Length; i++)
            {
                isIndex = sb[i] >= '0' && sb[i] <= '9';
            }

            if (isIndex)
            {
                var intValue = 0;
                for (var i = 1; i < sb.Length ; i++)
                {
                    // sb[i] - 48 turns a digit character into its value; "I42" accumulates 4, then
                    // 4*10+2 = 42.
                    intValue = intValue * 10 + (sb[i] - 48);
                }

                return EventPathPart.ValueOf(intValue);
            }

            // Any segment that does not match the index form, such as "Ix1" or "J5", becomes a
            // name part.
            return EventPathPart.ValueOf(sb.ToString());
        }
        
        public static EventPath operator / (EventPath parent, EventPathPart children)
        {
            return Combine(parent, children);
        }
        
        public static EventPath operator / (EventPath parent, string children)
        {
            // Turns the string into a part with EventPathPart.ValueOf before combining, e.g. Root
            // / "units" gives "/units".
            return Combine(parent, EventPathPart.ValueOf(children));
        }
        
        /// <summary>
        /// Cache key for Combine: a parent path together with the appended part, compared through
        /// the Equals of both.
        /// </summary>
        readonly struct CombineCacheKey: IEquatable<CombineCacheKey>
        {
            readonly EventPath _parent;
            readonly EventPathPart _child;

            public CombineCacheKey(EventPath parent, EventPathPart child)
            {
                _parent = parent;
                _child = child;
            }
            
            public bool Equals(CombineCacheKey other)
            {
                return _parent.Equals(other._parent) && _child.Equals(other._child);
            }

            public override bool Equals(object obj)
            {
                return obj is CombineCacheKey key && Equals(key);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Mixes the parent and part hashes; unchecked lets the multiplication wrap.
                    return (_parent.GetHashCode() * 397) ^ _child.GetHashCode();
                }
            }
            
            public static bool operator == (CombineCacheKey left, CombineCacheKey right)
            {
                return left.Equals(right);
            }
            
            public static bool operator != (CombineCacheKey left, CombineCacheKey right)
            {
                return !left.Equals(right);
            }
        }
        
        class CombineCacheKeyComparer : IEqualityComparer<CombineCacheKey>
        {
            public bool Equals(CombineCacheKey x, CombineCacheKey y)
            {
                return x.Equals(y);
            }

            public int GetHashCode(CombineCacheKey obj)
            {
                return obj.GetHashCode();
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is EventPath other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes with the same ignore-case rule as Equals, so "/A" and "/a" land in the same
            // bucket.
            return _str.GetHashCode(StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return _str;
        }
        
        public static bool operator == (EventPath left, EventPath right)
        {
            // object.Equals handles nulls: two nulls are equal, and one null is not.
            return Equals(left, right);
        }
        
        public static bool operator != (EventPath left, EventPath right)
        {
            return !Equals(left, right);
        }
        
        static string ToString(Maybe<EventPath> parent, EventPathPart part)
        {
            string partAsString;
            if (part.IsIndexKey)
            {
                partAsString = "I" + part.IndexKey.ToString();
            }
            else
            {
                partAsString = part.ToString();
            }

            if (parent.TryGet(out var parentPath))
            {
                // Examples: Root plus "units" gives "/units"; "/units" plus index 3 gives
                // "/units/I3".
                if (parentPath != Root)
                {
                    return parentPath._str + Delimiter + partAsString;
                }

                return Delimiter + partAsString;
            }

            // Reached only when there is no parent; Combine always passes one.
            return Delimiter + partAsString;
        }
    }
    
    /// <summary>
    /// Path segment that is either an integer index or a string name. Storage and equality come
    /// from EitherUnsignedIntStringKey, and the factory delegates let that base build this concrete
    /// type.
    /// </summary>
    public sealed class EventPathPart : EitherUnsignedIntStringKey<EventPathPart>
    {
        public static EventPathPart ValueOf(string str)
        {
            return ValueOf(str, (hc, key) => new EventPathPart(hc, key));
        }
        
        public static EventPathPart ValueOf(int value)
        {
            return ValueOf(value, a => new EventPathPart(a));
        }
        
        EventPathPart(int hashCode, string symbolKey) 
            : base(hashCode, symbolKey)
        {
        }
        
        EventPathPart(int value) 
            : base(value)
        {
        }
    }
}
