/*
 * Fluent float min and max built on MathF, matching DoubleExtensions.
 */
using System;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class FloatExtensions
	{
		#region Float
		
		public static float Min(this float value, float other)
		{
			return MathF.Min(value, other);
		}

		public static float Max(this float value, float other)
		{
			return MathF.Max(value, other);
		}
		
		#endregion
	}
}
