/*
 * Extension forms of Array.IndexOf and Array.FindIndex; both return -1 when nothing matches.
 */
using System;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class ArrayExtensions
	{
		public static int IndexOf<T>(this T[] array, T element)
		{
			return Array.IndexOf(array, element);
		}

		public static int FindIndex<T>(this T[] array, Predicate<T> predicate)
		{
			return Array.FindIndex(array, predicate);
		}
	}
}
