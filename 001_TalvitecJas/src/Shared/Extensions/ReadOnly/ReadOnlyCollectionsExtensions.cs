/*
 * Read-only-collection forms of the collection helpers: iterating with an action or an index,
 * emptiness checks and first-item lookups that return a Maybe.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.Extensions.ReadOnly
{
	public static class ReadOnlyCollectionsExtensions
	{
		public static void ForEach<T>(this IReadOnlyCollection<T> collection, System.Action<T> action)
		{
			foreach (var item in collection)
			{
				action(item);
			}
		}

		/// <summary>
		/// Indices start at 0 and are produced lazily as the caller enumerates.
		/// </summary>
		public static IEnumerable<(T Item, int Index)> Enumerate<T>(this IReadOnlyCollection<T> collection)
		{
			var index = 0;
			foreach (var item in collection)
			{
				yield return (item, index);
				index += 1;
			}
		}

		public static bool IsNullOrEmpty<T>(this IReadOnlyCollection<T> collection)
		{
			// A null collection counts as empty; IsEmpty alone would throw on null.
			return collection is null || collection.IsEmpty();
		}

		public static bool IsEmpty<T>(this IReadOnlyCollection<T> collection)
		{
			return collection.Count == 0;
		}
		
		public static Maybe<T> FirstOrNone<T>(this IReadOnlyCollection<T> collection)
		{
			return (collection.Count != 0)
				? Maybe<T>.Some(collection.First())
				: Maybe<T>.None;
		}

		/// <summary>
		/// Stops at the first item that passes the predicate and returns None if no item passes.
		/// </summary>
		public static Maybe<T> FirstOrNone<T>(this IReadOnlyCollection<T> collection, System.Predicate<T> predicate)
		{
			foreach (T item in collection)
			{
				if (predicate(item))
				{
					return Maybe<T>.Some(item);
				}
			}

			return Maybe<T>.None;
		}
	}
}
