/*
 * VisibilityPivot pairs a transform with an integer priority, and ResoledVisibilityPivot adds a
 * byte index to one. The comparer sorts these resolved pivots by ascending priority and breaks
 * ties by index, so two distinct indices never compare equal and the order is stable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Serializable]
    public class VisibilityPivot
    {
        public Transform pivot;
        public int priority;
    }

    public struct ResoledVisibilityPivot
    {
        public readonly byte Index;
        public readonly VisibilityPivot Pivot;

        public ResoledVisibilityPivot(byte index, VisibilityPivot pivot)
        {
            Index = index;
            Pivot = pivot;
        }
    }

    public sealed class VisibilityPivotPriorityComparer : IComparer<ResoledVisibilityPivot>
    {
        private VisibilityPivotPriorityComparer()
        {
        }

        public static readonly VisibilityPivotPriorityComparer Instance = new VisibilityPivotPriorityComparer();

        public int Compare(ResoledVisibilityPivot x, ResoledVisibilityPivot y)
        {
            var priorityComparison = x.Pivot.priority.CompareTo(y.Pivot.priority);
            // Equal priorities fall back to the index. For example, two pivots with priority 2 and
            // indices 3 and 1 sort with index 1 first.
            return priorityComparison == 0 ? x.Index.CompareTo(y.Index) : priorityComparison;
        }
    }
}
