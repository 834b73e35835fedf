/*
 * Gives every component type found in the client, meta or server lookups one shortcut object that
 * holds its index in each context, with -1 where a context lacks the type. All shortcuts are built
 * together in the static constructor. Create<T> memoizes the lookup per type through the nested
 * Cache<T>, and Create(Type) reads the dictionary directly. Equality, hashing and ordering use
 * only InternalIndex, a dense number shared across all three contexts.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ComponentTypeShortcut : IEquatable<ComponentTypeShortcut>
    {
        private static readonly Dictionary<Type, ComponentTypeShortcut> Shortcuts;

        /// <summary>
        /// Number of distinct types; InternalIndex values run from 0 to ShortcutsCount - 1.
        /// </summary>
        public static readonly int ShortcutsCount;

        public readonly Type Type;
        public readonly int InternalIndex;
        public readonly int ClientIndex;
        public readonly int ServerIndex;
        public readonly int MetaIndex;

        public static ComponentTypeShortcut Create<T>()
        {
            return Cache<T>.Shortcut;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type that is in none of the three lookups.
        /// </summary>
        public static ComponentTypeShortcut Create(Type componentType)
        {
            return Shortcuts[componentType];
        }

        static ComponentTypeShortcut()
        {
            Shortcuts = new Dictionary<Type, ComponentTypeShortcut>();

            // The set merges the three lookups, so a type present in several contexts gets a
            // single shortcut and a single internal index.
            var types = new HashSet<Type>();
            foreach (var componentType in ClientComponentsLookup.componentTypes)
            {
                types.Add(componentType);
            }

            foreach (var componentType in MetaComponentsLookup.componentTypes)
            {
                types.Add(componentType);
            }

            foreach (var componentType in ServerComponentsLookup.componentTypes)
            {
                types.Add(componentType);
            }

            var index = 0;
            // Internal indices follow the set's enumeration order, counting up from 0.
            foreach (var type in types)
            {
                var shortcut = new ComponentTypeShortcut(
                    type: type,
                    internalIndex: index++,
                    clientIndex: ClientComponentsIndex.GetIndexOfOpt(type),
                    serverIndex: ServerComponentsIndex.GetIndexOfOpt(type),
                    metaIndex: MetaComponentsIndex.GetIndexOfOpt(type));
                Shortcuts.Add(type, shortcut);
            }

            ShortcutsCount = index;
        }

        private static class Cache<T>
        {
            public static readonly ComponentTypeShortcut Shortcut;

            static Cache()
            {
                // Runs once per T, so later Create<T> calls read a static field instead of hashing
                // the type.
                ComponentTypeShortcut.Cache<T>.Shortcut = Create(typeof(T));
            }
        }

        private ComponentTypeShortcut(
            Type type,
            int internalIndex,
            int? clientIndex,
            int? serverIndex,
            int? metaIndex)
        {
            Type = type;

            InternalIndex = internalIndex;
            ClientIndex = clientIndex ?? -1;
            ServerIndex = serverIndex ?? -1;
            MetaIndex = metaIndex ?? -1;
        }

        /// <summary>
        /// Two shortcuts are equal when their InternalIndex matches, which means the same type,
        /// since each type has one shortcut.
        /// </summary>
        public bool Equals(ComponentTypeShortcut other)
        {
            return InternalIndex == other.InternalIndex;
        }

        public override bool Equals(object obj)
        {
            return Equals((ComponentTypeShortcut) obj);
        }

        public override int GetHashCode()
        {
            return InternalIndex.GetHashCode();
        }

        public static bool operator ==(ComponentTypeShortcut left, ComponentTypeShortcut right)
        {
            return left.InternalIndex == right.InternalIndex;
        }

        public static bool operator !=(ComponentTypeShortcut left, ComponentTypeShortcut right)
        {
            return !(left.InternalIndex == right.InternalIndex);
        }
    }
}
