using System;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation
{
    /// <summary>
    /// Overlap test for the level and battle-count conditions the simulation matches against.
    /// </summary>
    public static class IntervalExtensions
    {
        /// <summary>
        /// Both ends are inclusive and an open side is unbounded, so [1, 5] and [5, 9] intersect.
        /// </summary>
        public static bool Intersects<T>(this Interval<T> interval, Interval<T> other) where T : IComparable<T>
        {
            bool endsBeforeOther = interval.Right.TryGet(out var right)
                                   && other.Left.TryGet(out var otherLeft)
                                   && right.CompareTo(otherLeft) < 0;
            bool startsAfterOther = interval.Left.TryGet(out var left)
                                    && other.Right.TryGet(out var otherRight)
                                    && left.CompareTo(otherRight) > 0;
            return !endsBeforeOther && !startsAfterOther;
        }
    }
}
