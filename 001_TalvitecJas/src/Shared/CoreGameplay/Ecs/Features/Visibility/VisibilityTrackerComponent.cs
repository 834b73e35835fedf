/*
 * Client-side tracker state: its view and, for each seen entity, the visible pivots keyed by pivot
 * index. ProcessVisibilityCheckSystem rebuilds this after each completed batch. The extension
 * methods answer whether an entity is visible, and which of its visible pivots ranks lowest or
 * highest under VisibilityPivotPriorityComparer.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibilityTrackerComponent : IComponent
    {
        public IVisibilityTrackerView view;
        /// <summary>
        /// Inner dictionaries come from ProcessVisibilityCheckSystem's pool. At each rebuild they
        /// are cleared and reused for other entities, so a reference kept across a rebuild goes
        /// stale.
        /// </summary>
        public Dictionary<CcgEntityId, Dictionary<int, VisibilityPivot>> visibleEntities;
    }

    public static class VisibilityTrackerComponentExtensions
    {
        /// <summary>
        /// An entity counts as visible only if it has at least one stored pivot.
        /// </summary>
        public static bool IsVisible(this VisibilityTrackerComponent component, CcgEntityId entityId)
        {
            return component.visibleEntities.TryGetValue(entityId, out var pivots) &&
                pivots.Count > 0;

        }

        public static ResoledVisibilityPivot ResolveMinVisibilityPointFor(this VisibilityTrackerComponent component,
            CcgEntityId entityId)
        {
            return GetBestPoint(component, entityId, true);
        }

        public static ResoledVisibilityPivot ResolveMaxVisibilityPointFor(this VisibilityTrackerComponent component,
            CcgEntityId entityId)
        {
            return GetBestPoint(component, entityId, false);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an entity that was not seen, so call
        /// IsVisible first. An empty pivot set returns a default ResoledVisibilityPivot. The first
        /// pivot is taken and then replaced only by a strictly better one, so on ties the pivot
        /// that comes first in enumeration wins.
        /// </summary>
        private static ResoledVisibilityPivot GetBestPoint(VisibilityTrackerComponent component,
            CcgEntityId entityId, bool isMin)
        {
            var pivots = component.visibleEntities[entityId];
            var point = new ResoledVisibilityPivot();
            var hasPoint = false;
            foreach (var (index, pivot) in pivots)
            {
                // The pivot index is stored as a byte, so only indexes 0 to 255 keep their value.
                var newPoint = new ResoledVisibilityPivot((byte)index, pivot);
                if (!hasPoint || IsBetter(newPoint, point, isMin))
                {
                    point = newPoint;
                    hasPoint = true;
                }
            }

            return point;
        }

        private static bool IsBetter(ResoledVisibilityPivot x, ResoledVisibilityPivot y, bool isMin)
        {
            if (isMin)
            {
                return IsMin(x, y);
            }

            return IsMax(x, y);
        }

        private static bool IsMin(ResoledVisibilityPivot x, ResoledVisibilityPivot y)
        {
            return VisibilityPivotPriorityComparer.Instance.Compare(x, y) < 0;
        }
        
        private static bool IsMax(ResoledVisibilityPivot x, ResoledVisibilityPivot y)
        {
            return VisibilityPivotPriorityComparer.Instance.Compare(x, y) > 0;
        }
    }
}
