/*
 * Copies items into a caller-supplied list, optionally clearing it first, and returns that same
 * list, so a reused buffer can be filled in one call.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.Utils
{
    public static class CollectionUtils
    {
        /// <summary>
        /// Overload for Entitas groups that adds the entities one by one in the group's enumeration
        /// order.
        /// </summary>
        public static List<T> IterateOver<T>(this IGroup<T> items, List<T> destination, bool clearBefore = false)
            where T : class, IEntity
        {
            if (clearBefore) {
                destination.Clear();
            }

            foreach (var item in items) {
                destination.Add(item);
            }

            return destination;
        }
        
        public static List<T> IterateOver<T>(this IEnumerable<T> items, List<T> destination, bool clearBefore = false)
        {
            if (clearBefore) {
                destination.Clear();
            }

            destination.AddRange(items);

            return destination;
        }
    }
}
