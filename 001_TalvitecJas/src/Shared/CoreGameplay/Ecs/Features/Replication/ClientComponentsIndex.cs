/*
 * Maps each client component type to its position in ClientComponentsLookup.componentTypes, built
 * once in the static constructor.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public static class ClientComponentsIndex
    {
        private static readonly Dictionary<Type, int> TypeIndex = new Dictionary<Type, int>();

        static ClientComponentsIndex()
        {
            for (var i = 0; i < ClientComponentsLookup.componentTypes.Length; i++)
            {
                // If a type appeared twice, the later position would win.
                TypeIndex[ClientComponentsLookup.componentTypes[i]] = i;
            }
        }

        /// <summary>
        /// Returns null for a type outside the client context, whereas GetIndexOf throws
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
