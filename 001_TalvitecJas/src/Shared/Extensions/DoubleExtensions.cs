/*
 * Fluent wrappers over Math.Min, Math.Max and Math.Ceiling.
 */
using System;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class DoubleExtensions
	{
		public static double Min(this double value, double other)
		{
			return Math.Min(value, other);
		}

		public static double Max(this double value, double other)
		{
			return Math.Max(value, other);
		}

		public static int CeilToInt(this double value)
		{
			// Rounds up and then casts, so 2.1 gives 3 and -2.9 gives -2.
			return (int) Math.Ceiling(value);
		}
	}
}
