/*
 * Maps each meta component type to its position in MetaComponentsLookup.componentTypes, built once
 * in the static constructor.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public static class MetaComponentsIndex
    {
        private static readonly Dictionary<Type, int> TypeIndex = new Dictionary<Type, int>();

        static MetaComponentsIndex()
        {
            for (var i = 0; i < MetaComponentsLookup.componentTypes.Length; i++)
            {
                // If a type appeared twice, the later position would win.
                TypeIndex[MetaComponentsLookup.componentTypes[i]] = i;
            }
        }

        /// <summary>
        /// Returns null for a type outside the meta context, whereas GetIndexOf throws
        /// KeyNotFoundException for it.
        /// </summary>
        public static int? GetIndexOfOpt(Type type)
        {
            return TypeIndex.TryGetValue(type, out var value)
                ? value
                : null;
        }

        public static int GetIndexOf(Type type)
        {
            return TypeIndex[type];
        }
    }
}
