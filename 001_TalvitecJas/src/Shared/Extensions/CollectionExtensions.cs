/*
 * Helpers over collections and sequences: iterating with an action or an index, emptiness checks,
 * first-item lookups that return a Maybe, order-insensitive comparison and index lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class CollectionExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
		{
			foreach (var item in collection)
			{
				action(item);
			}
		}

		/// <summary>
		/// Indices start at 0, and nothing runs until the result is enumerated.
		/// </summary>
		public static IEnumerable<(T Item, int Index)> Enumerate<T>(this IEnumerable<T> collection)
		{
			var index = 0;
			foreach (var item in collection)
			{
				yield return (item, index);
				index += 1;
			}
		}

		public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
		{
			// A null collection counts as empty here, while IsEmpty would throw on null.
			return collection is null || collection.IsEmpty();
		}

		public static bool IsEmpty<T>(this ICollection<T> collection)
		{
			return collection.Count == 0;
		}

		public static Maybe<T> FirstOrNone<T>(this ICollection<T> collection)
		{
			// Checking Count first tells an empty collection apart from one whose first item is a
			// default value.
			return (collection.Count != 0)
				? Maybe<T>.Some(collection.First())
				: Maybe<T>.None;
		}

		public static Maybe<T> FirstOrNone<T>(this IEnumerable<T> collection, Predicate<T> predicate)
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

		/// <summary>
		/// Order is ignored: with equal counts, each item of self must appear in other, so [1,2]
		/// equals [2,1].
		/// </summary>
		public static bool IsEqualByValue<T>(this ICollection<T> self, ICollection<T> other)
		{
			if (other is null)
			{
				return false;
			}

			if (ReferenceEquals(self, other))
			{
				return true;
			}

			if (self.Count != other.Count)
			{
				return false;
			}

			foreach (var item in self)
			{
				if (!other.Contains(item))
				{
					return false;
				}
			}

			return true;
		}

		public static int IndexOf<T>(this IReadOnlyList<T> source, T elementToFind)
		{
			var index = 0;
			foreach (var item in source)
			{
				// Static object.Equals lets a null element match a null target.
				if (Equals(item, elementToFind))
				{
					return index;
				}

				index += 1;
			}

			return -1;
		}
	}
}
