/*
 * Wraps an unsigned entity number in a reference type whose equality and hash depend only on
 * Value, so cached instances and freshly allocated ones are interchangeable. ValueOf returns
 * shared instances for 0–255 and allocates for anything else. The parameterless constructor gives
 * the value held in InvalidEntityID, which is int.MaxValue.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay
{
    public class CcgEntityId : IEquatable<CcgEntityId>
    {
        /// <summary>
        /// The static constructor fills this with one instance for each value from 0 to 255, and
        /// ValueOf returns these shared objects instead of allocating.
        /// </summary>
        private static readonly CcgEntityId[] s_cache = new CcgEntityId[256];

        private const uint InvalidEntityID = 2147483647u;

        public readonly uint Value;

        public static CcgEntityId ValueOf(int entityId)
        {
            // Negative input skips the cache and is cast to uint, so -1 becomes 4294967295.
            if(entityId >= 0 && entityId < s_cache.Length)
            {
                return s_cache[entityId];
            }

            return new CcgEntityId((uint)entityId);
        }
        
        public static CcgEntityId ValueOf(uint entityId)
        {
            if(entityId < (uint)s_cache.Length)
            {
                return s_cache[entityId];
            }

            return new CcgEntityId(entityId);
        }

        static CcgEntityId()
        {
            for(var i = 0u; i < s_cache.Length; i++)
            {
                s_cache[i] = new CcgEntityId(i);
            }
        }

        public CcgEntityId()
            : this(InvalidEntityID)
        {
        }

        private CcgEntityId(uint value)
        {
            Value = value;
        }

        /// <summary>
        /// This always allocates, even when the result falls in the cached range, and equality
        /// still holds because it compares Value.
        /// </summary>
        public CcgEntityId Next()
        {
            return new CcgEntityId(Value + 1u);
        }

        public bool Equals(CcgEntityId other)
        {
            if(other is null) return false;
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is CcgEntityId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static bool operator ==(CcgEntityId left, CcgEntityId right)
        {
            if(ReferenceEquals(left, right)) return true;
            if(left is null || right is null) return false;
            return left.Equals(right);
        }

        public static bool operator !=(CcgEntityId left, CcgEntityId right)
        {
            return !(left == right);
        }
    }
}
