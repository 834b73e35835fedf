/*
 * Small sequence helpers: append items to a collection, run an action on each item as it is
 * enumerated, and drop every item equal to a given one.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Utils
{
    public static class CollectionCompanion
    {
        public static void CopyTo<T>(this IEnumerable<T> items, ICollection<T> destination)
        {
            foreach (var item in items)
            {
                destination.Add(item);
            }
        }
        
        /// <summary>
        /// Lazy: the action runs for an item just before that item is yielded, only while the
        /// result is enumerated, and again on each re-enumeration.
        /// </summary>
        public static IEnumerable<T> PassTrough<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);

                yield return item;
            }
        }

        public static IEnumerable<T> Except<T>(this IEnumerable<T> items, T subject)
        {
            foreach (var item in items)
            {
                // Comparison uses item.Equals, so every equal occurrence is dropped, not just the
                // first.
                if (!item.Equals(subject))
                {
                    yield return item;
                }
            }
        }
    }
}
