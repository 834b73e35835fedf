/*
 * Maps each server component Type to its position in ServerComponentsLookup.componentTypes, built
 * once in the static constructor. If a type appears twice, the later index wins. GetIndexOfOpt
 * returns null for an unknown type, while GetIndexOf throws KeyNotFoundException.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    using System;
    using System.Collections.Generic;

    public static class ServerComponentsIndex
    {
        private static readonly Dictionary<Type, int> TypeIndex;

        static ServerComponentsIndex()
        {
            TypeIndex = new Dictionary<Type, int>();
            for (int index = 0; index < ServerComponentsLookup.componentTypes.Length; index++)
            {
                TypeIndex[ServerComponentsLookup.componentTypes[index]] = index;
            }
        }

        public static int? GetIndexOfOpt(Type type)
        {
            return TypeIndex.TryGetValue(type, out var index)
                ? index
                : null;
        }

        public static int GetIndexOf(Type type)
        {
            return TypeIndex[type];
        }
    }
}
