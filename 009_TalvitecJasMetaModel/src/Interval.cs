using System;

namespace Talvitec.Jas.Meta.Model {
    public static class Interval {
        /// <summary>
        /// A null bound becomes an open side.
        /// </summary>
        public static Interval<T> Create<T>(T? left, T? right) where T: struct, IComparable<T> {
            return new Interval<T>(
                left.HasValue ? Talvitec.Meta.Engine.Core.Commons.Maybe<T>.Some(left.Value) : Talvitec.Meta.Engine.Core.Commons.Maybe<T>.None,
                right.HasValue ? Talvitec.Meta.Engine.Core.Commons.Maybe<T>.Some(right.Value) : Talvitec.Meta.Engine.Core.Commons.Maybe<T>.None
            );
        }

        /// <summary>
        /// An open side falls back to min or max.
        /// </summary>
        public static int Rnd(this Interval<int> interval, System.Random rnd, int min = 0, int max = int.MaxValue) {
            var left = interval.Left.GetOrElse(min);
            var right = interval.Right.GetOrElse(max);
            // Next excludes its upper bound, so the +1 makes Right inclusive. For example, [2, 5]
            // yields 2 to 5. Next throws when Left is greater than Right + 1.
            // At int.MaxValue the range is shifted down by one so Right + 1 cannot overflow.
            if (right == int.MaxValue) {
                return left > int.MinValue ? rnd.Next(left - 1, right) + 1 : rnd.Next(left, right);
            }
            return rnd.Next(left, right + 1);
        }
    }
}
