/*
 * True only when the Maybe holds a value equal to the given one; None gives false.
 */
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class MayBeExtensions
	{
		public static bool Is<T>(this Maybe<T> opt, T value)
		{
			return opt.TryGet(out var inner) && value.Equals(inner);
		}
	}
}
