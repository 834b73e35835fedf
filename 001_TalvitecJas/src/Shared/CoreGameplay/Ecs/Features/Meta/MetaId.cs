/*
 * Value-type identifier that wraps a uint. Equality, the operators and hashing all compare only
 * that number, so two MetaIds built from the same uint are interchangeable as keys.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public readonly struct MetaId : IEquatable<MetaId>
    {
        public readonly uint InternalId;

        public MetaId(uint internalId)
        {
            InternalId = internalId;
        }

        public bool Equals(MetaId other)
        {
            return InternalId == other.InternalId;
        }

        public override bool Equals(object obj)
        {
            // A boxed MetaId equals one with the same number. Any other object, including null, is
            // unequal.
            return obj is MetaId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return InternalId.GetHashCode();
        }

        public static bool operator ==(MetaId left, MetaId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(MetaId left, MetaId right)
        {
            return !left.Equals(right);
        }
    }
}
