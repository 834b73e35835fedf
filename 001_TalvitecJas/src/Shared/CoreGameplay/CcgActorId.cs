/*
 * Represents an actor id as an int with value equality, where ValueOf and Next return shared
 * cached instances for 0–255 and new objects outside that range. System is the cached instance for
 * id 0.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay
{
    public sealed class CcgActorId : IEquatable<CcgActorId>
    {
        private static readonly CcgActorId[] s_cache = new CcgActorId[256];
        
        public static readonly CcgActorId System;

        public readonly int Value;

        public static CcgActorId ValueOf(int actorId)
        {
            if(actorId >= 0 && actorId < s_cache.Length)
            {
                return s_cache[actorId];
            }

            return new CcgActorId(actorId);
        }
        
        /// <summary>
        /// The array initializer runs before this body. System must be assigned after the loop,
        /// because ValueOf(0) reads the cache and would return null before the cache is filled.
        /// </summary>
        static CcgActorId()
        {
            for(var i = 0; i < s_cache.Length; i++)
            {
                s_cache[i] = new CcgActorId(i);
            }
            
            System = ValueOf(0);
        }

        private CcgActorId(int value)
        {
            Value = value;
        }

        public CcgActorId Next()
        {
            return ValueOf(Value + 1);
        }

        public bool Equals(CcgActorId other)
        {
            if(other is null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is CcgActorId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// This uses the static object.Equals, which returns true for two nulls and false when only
        /// one is null, and otherwise calls the Equals(object) override.
        /// </summary>
        public static bool operator ==(CcgActorId left, CcgActorId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(CcgActorId left, CcgActorId right)
        {
            return !Equals(left, right);
        }
    }
}
