/*
 * Writes an item at an index, first padding the list with default values when it is too short.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talvitec.Jas.Shared.Utils
{
    public static class ListUtils
    {
        public static void ReplaceOrExtend<T>(this List<T> list, uint index, T item)
            => ReplaceOrExtend(list, (int) index, item);

        public static void ReplaceOrExtend<T>(this List<T> list, int index, T item)
        {
            // Example: Count 2 and index 4 add three defaults, making Count 5, then set the
            // element at 4.
            while (index >= list.Count) {
                list.Add(default(T));
            }

            list[index] = item;
        }
    }
}
