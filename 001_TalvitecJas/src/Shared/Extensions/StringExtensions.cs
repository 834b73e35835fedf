/*
 * String helpers for null and blank checks, case-insensitive ordinal equality, truncation,
 * fallback values and removing a known prefix or suffix.
 */
using System;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class StringExtensions
	{
		public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);
		
		public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

		public static bool EqualsIgnoreCase(this string value, string other) =>
			string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// Returns the string unchanged when it already fits; "abcdef" with length 3 gives "abc".
		/// </summary>
		public static string TakeSymbols(this string value, int length)
		{
			if (value.Length <= length)
			{
				return value;
			}
			
			return value.Substring(0, length);
		}

		public static string ValueOr(this string value, string fallback)
		{
			// Both null and "" fall back, so "" never comes back from here unless fallback is "".
			return value.IsNullOrEmpty() ? fallback : value;
		}

		/// <summary>
		/// Only one occurrence is removed: removing prefix "a" from "aab" gives "ab".
		/// </summary>
		public static string RemovePrefix(this string value, string prefix)
		{
			return !value.StartsWith(prefix) ? value : value.Substring(prefix.Length);
		}

		public static string RemovePostfix(this string value, string postfix)
		{
			return !value.EndsWith(postfix) ? value : value.Substring(0, value.Length - postfix.Length);
		}
	}
}
