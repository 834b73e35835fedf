/*
 * Ordered list of component types with set-like helpers, used for each field of
 * ReplicationComponent. Add never checks for duplicates, so a type added twice appears twice and
 * Count includes both. Equality and hashing follow list order, so sets holding the same types in a
 * different order are not equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;

#pragma warning disable 0414

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ReplicationSet
    {
        public ReplicationSet(int capacity) => _types = new List<Type>(capacity);

        /// <summary>
        /// ToList copies the params array into a new list, so later changes to the caller's array
        /// do not reach this set.
        /// </summary>
        public ReplicationSet(params Type[] types) => _types = types.ToList();

        public void Add(Type type) => _types.Add(type);

        public void Add(ReplicationSet other)
        {
            foreach (var type in other._types)
            {
                Add(type);
            }
        }

        public void Clear() => _types.Clear();

        public int Count() => _types.Count;
        public bool IsEmpty() => _types.Count == 0;
        public bool Contains(Type type) => _types.Contains(type);

        public override string ToString()
        {
            // Joins the type names with commas, so an empty set yields an empty string.
            return $"{string.Join(',', _types.Select(x => x.Name))}";
        }

        protected bool Equals(ReplicationSet other)
        {
            // SequenceEqual compares element by element in order: [A,B] and [B,A] differ.
            return _types.SequenceEqual(other._types);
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ReplicationSet)obj);
        }

        // ReSharper disable once NonReadonlyMemberInGetHashCode
        public override int GetHashCode() => _types.Aggregate(17, (hash, type) => unchecked(hash * 31 + (type?.GetHashCode() ?? 0)));

        private List<Type> _types;
    }
}
