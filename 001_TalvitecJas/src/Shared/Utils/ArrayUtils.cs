/*
 * Reads an array element as a Maybe, falling back to the last element past the end; e.g. length 3
 * and index 5 give the element at 2. Null or empty arrays yield None.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.Utils
{
    public static class ArrayUtils
    {
        public static Maybe<T> GetByIndexOrLastOptional<T>(this T[] array, int index)
        {
            if (array == null || array.Length == 0) {
                return Maybe<T>.None;
            }

            return Maybe<T>.Some(index >= array.Length ? array[array.Length - 1] : array[index]);
        }
    }
}
