/*
 * Gathers the results of scheduled visibility raycasts on the client. Each frame it finds check
 * entities whose raycasts have all completed. For each such entity it rebuilds the
 * VisibilityTrackerComponent, so that every ray which hit nothing marks its target's pivot as
 * visible. Pivot dictionaries move through a stack pool, so rebuilding a tracker reuses them
 * instead of allocating new ones. Finished entities are collected in one pass over the group and
 * processed in a second pass.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    public sealed class ProcessVisibilityCheckSystem : IExecuteSystem
    {
        /// <summary>
        /// Count of dictionaries created up front; more are created on demand whenever the stack is
        /// empty.
        /// </summary>
        private const int InitialPoolCapacity = 100;

        /// <summary>
        /// Holds cleared pivot dictionaries returned by tracker resets; they are handed out again
        /// for newly visible entities.
        /// </summary>
        private readonly Stack<Dictionary<int, VisibilityPivot>> _pool;
        private readonly IGroup<ClientEntity> _checks;
        /// <summary>
        /// Scratch list reused every frame and cleared at the end of Execute.
        /// </summary>
        private readonly List<ClientEntity> _completedChecks = new List<ClientEntity>();

        public ProcessVisibilityCheckSystem(Contexts contexts)
        {
            _pool = new Stack<Dictionary<int, VisibilityPivot>>(InitialPoolCapacity);
            for (int i = 0; i < InitialPoolCapacity; i++)
            {
                _pool.Push(new Dictionary<int, VisibilityPivot>());
            }
            _checks = contexts.client.GetGroup(ClientMatcher.VisibilityCheck);
        }

        public void Execute()
        {
            foreach (var checkEntity in _checks)
            {
                if (IsAllRaycastsFinished(checkEntity))
                {
                    _completedChecks.Add(checkEntity);
                }
            }

            foreach (var checkEntity in _completedChecks)
            {
                FillCheckResult(checkEntity);
            }

            _completedChecks.Clear();
        }

        /// <summary>
        /// A non-empty batch counts as finished only when every handle reports completed, and
        /// finishing clears updated. An empty batch counts as finished once per scheduling, when
        /// updated is set. For example, if the scheduler found no members, this returns true once
        /// and the tracker's visible set is emptied; on the next frame it returns false. Because
        /// FillCheckResult clears the list, a processed batch is not processed again until it is
        /// rescheduled.
        /// </summary>
        private static bool IsAllRaycastsFinished(ClientEntity checkEntity)
        {
            var check = checkEntity.visibilityCheck;
            var checksCount = check.checks.count;
            var checks = check.checks;
            if (checksCount == 0)
            {
                // потому что обычно добавляют компонент просмотра до того как расчитали оптимальный способ просмотра
                var updated = check.updated;
                check.updated = false;
                return updated;
            }

            for (int i = 0; i < checksCount; i++)
            {
                if (!checks.Get(i).handler.IsCompleted)
                {
                    return false;
                }
            }

            check.updated = false;
            return true;
        }

        /// <summary>
        /// If the tracker is gone, for example removed from a dead character, outstanding handles
        /// are released and the batch is dropped with no results. Otherwise the visible set is
        /// emptied and rebuilt from this batch alone, so an entity not seen in this batch stops
        /// being visible.
        /// </summary>
        private void FillCheckResult(ClientEntity checkEntity)
        {
            if (!checkEntity.hasVisibilityTracker)
            {
                ClearChecksOnEntity(checkEntity);
                return;
            }

            var visibilityTracker = checkEntity.visibilityTracker;
            ResetVisibilityTracker(visibilityTracker);

            RaycastHit hit = default;
            var checksComponent = checkEntity.visibilityCheck;
            var checks = checksComponent.checks;
            var checksCount = checks.count;
            for (var i = 0; i < checksCount; i++)
            {
                ref var data = ref checks.Get(i);
                data.handler.GetHit(ref hit);

                // A ray that reports no collider counts as visible.
                var isVisible = hit.collider == null;
                // Each handle is released right after its hit is read, whether the ray was visible
                // or not.
                data.handler.Release();

                if (!isVisible)
                {
                    continue;
                }

                var entityId = data.checkTargetId;
                if (!visibilityTracker.visibleEntities.TryGetValue(entityId, out var pivots))
                {
                    pivots = GetFromPool();
                    visibilityTracker.visibleEntities.Add(entityId, pivots);
                }

                // TryAdd keeps the first pivot stored for an index, so a repeated index for the
                // same target is ignored.
                pivots.TryAdd(data.pivotIndex, data.pivot);
            }

            // The emptied list lands in the empty-batch branch of IsAllRaycastsFinished, with
            // updated already false.
            checks.Clear();
        }

        /// <summary>
        /// Only handles that are not yet released get released, so no handle is released twice; the
        /// pivot reference is dropped along with it.
        /// </summary>
        private static void ClearChecksOnEntity(ClientEntity checkEntity)
        {
            var checks = checkEntity.visibilityCheck.checks;
            var checksCount = checks.count;
            for (var index = 0; index < checksCount; index++)
            {
                ref var data = ref checks.Get(index);
                ref var handler = ref data.handler;
                if (!handler.IsReleased)
                {
                    handler.Release();
                    data.pivot = null;
                }
            }

            checks.Clear();
        }

        /// <summary>
        /// Each inner dictionary goes back to the pool cleared, and then the outer map is emptied
        /// for the caller to refill.
        /// </summary>
        private void ResetVisibilityTracker(VisibilityTrackerComponent visibilityTracker)
        {
            foreach (var pivots in visibilityTracker.visibleEntities.Values)
            {
                pivots.Clear();
                _pool.Push(pivots);
            }

            visibilityTracker.visibleEntities.Clear();
        }

        private Dictionary<int, VisibilityPivot> GetFromPool()
        {
            return _pool.Count > 0
                ? _pool.Pop()
                : new Dictionary<int, VisibilityPivot>();
        }

        /// <summary>
        /// Editor-only debug drawing, shown for 0.3 seconds. A green ray covers the full cast when
        /// nothing was hit; otherwise a yellow line runs to the hit point. Conditional removes
        /// calls to it outside the editor.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private static void DrawHit(ref VisibilityCheckData data, ref RaycastHit hit)
        {
            if (hit.collider == null)
            {
                UnityEngine.Debug.DrawRay(data.startCastPoint, data.direction.normalized * data.castDistance, Color.green, 0.3f);
                return;
            }

            UnityEngine.Debug.DrawLine(data.startCastPoint, hit.point, Color.yellow, 0.3f);
        }
    }
}
