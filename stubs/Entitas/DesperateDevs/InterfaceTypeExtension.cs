// Stand-in for DesperateDevs.Utils.InterfaceTypeExtension (shipped with Entitas): asks whether a type
// implements an interface.
using System;

namespace DesperateDevs.Utils
{
    public static class InterfaceTypeExtension
    {
        /// <summary>
        /// True for a class or struct that implements T; an interface type itself does not count.
        /// </summary>
        public static bool ImplementsInterface<T>(this Type type)
        {
            return !type.IsInterface && typeof(T).IsAssignableFrom(type);
        }
    }
}
