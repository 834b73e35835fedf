/*
 * Serializable meta component linking an entity to a parent by string id, indexed for lookup and
 * replicated in Init. Equality is by value: two instances are equal when their ParentMetaId
 * strings match, and the hash code comes from the same string, so equal instances hash alike.
 */
using System;
using CodeGen.Replication.Attributes;
using CodeGenerator.Attributes;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    [Meta, Replicate("Init"), Serializable]
    [Component(Cache = true), Constructor(nameof(ParentMetaId))]
    public class MetaPartOfComponent : IComponent, IEquatable<MetaPartOfComponent>
    {
        [Index]
        public string ParentMetaId;

        public bool Equals(MetaPartOfComponent other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ParentMetaId == other.ParentMetaId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check stops a derived instance from comparing equal to a base one,
            // even with the same id.
            return obj.GetType() == GetType() && Equals((MetaPartOfComponent)obj);
        }

        public override int GetHashCode()
        {
            // A null id hashes to 0, and two null ids compare equal through the string equality
            // operator, so they share a hash.
            return ParentMetaId != null ? ParentMetaId.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return nameof(MetaPartOfComponent) + " [" + ParentMetaId + "]";
        }
    }
}
