/*
 * Fluent min and max for DateTime; on a tie, both return other.
 */
using System;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class DateTimeExtensions
	{
		public static DateTime Min(this DateTime origin, DateTime other)
		{
			return (origin < other) ? origin : other;
		}

		public static DateTime Max(this DateTime origin, DateTime other)
		{
			return (origin > other) ? origin : other;
		}
	}
}
