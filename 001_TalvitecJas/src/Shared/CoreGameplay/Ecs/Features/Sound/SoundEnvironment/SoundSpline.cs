/*
 * Treats its child transforms, in hierarchy order, as the vertices of a polyline and projects
 * positions onto it. Init caches the child list once during InitializeView, so children added or
 * removed later are not seen. Their positions, however, are read on every query. GetPointOnSpline
 * finds the nearest vertex, clamps the position onto the adjoining segment or segments, and
 * returns the nearer result. At least two children are needed, since the end cases index
 * neighbours directly.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.SoundEnvironment
{
    public class SoundSpline : LocalDynamicEnvironmentObject
    {
        /// <summary>
        /// Holds references, not positions, so moving a child at runtime reshapes the spline
        /// without calling Init again.
        /// </summary>
        private Transform[] _splinePoint;
        private int _splineCount;

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);

            Init();
        }

        private void Init()
        {
            _splineCount = transform.childCount;
            _splinePoint = new Transform[_splineCount];
            for (var i = 0; i < _splineCount; i++)
            {
                _splinePoint[i] = transform.GetChild(i);
            }
        }

        public Vector3 GetPointOnSpline(Vector3 pos)
        {
            var index = GetClosestSplinePoint(pos);
            // An end vertex has only one neighbour, so only one segment is tested.
            if (index == 0)
            {
                return GetSplineSegment(_splinePoint[0].position, _splinePoint[1].position, pos);
            }

            if (index == _splineCount - 1)
            {
                // The arguments run from the last vertex back to its neighbour. It is the same
                // segment, just clamped from the other end.
                return GetSplineSegment(_splinePoint[_splineCount - 1].position, _splinePoint[_splineCount - 2].position, pos);
            }

            // For an interior vertex both neighbouring segments are tried, because the nearest
            // vertex alone does not tell which side holds the nearest point.
            var vecPrev = GetSplineSegment(_splinePoint[index - 1].position, _splinePoint[index].position, pos);
            var vecNext = GetSplineSegment(_splinePoint[index + 1].position, _splinePoint[index].position, pos);

            // Find the closest to linear segment.
            return (pos - vecPrev).sqrMagnitude <= (pos - vecNext).sqrMagnitude ? vecPrev : vecNext;
        }

        private int GetClosestSplinePoint(Vector3 pos)
        {
            // -1 marks "nothing chosen yet". With zero children it is also the value returned.
            var result = -1;
            var currentSqrDist = 0f;

            for (var i = 0; i < _splineCount; i++)
            {
                var sqrDist = (_splinePoint[i].position - pos).sqrMagnitude;
                // A tie keeps the earlier index, since only a strictly shorter distance replaces
                // the current choice.
                if (result >= 0 && sqrDist >= currentSqrDist)
                {
                    // We already have an index and sqrDist is not shorter.
                    continue;
                }

                currentSqrDist = sqrDist;
                result = i;
            }

            return result;
        }

        /// <summary>
        /// Projects pos onto the segment v1-v2 and clamps the result to it. Example: with
        /// v1=(0,0,0) and v2=(10,0,0), pos (4,3,0) gives d=4 and returns (4,0,0). pos (-2,1,0)
        /// gives d&lt;0 and returns v1. pos (12,0,0) gives d*d=144&gt;100 and returns v2.
        /// </summary>
        private Vector3 GetSplineSegment(Vector3 v1, Vector3 v2, Vector3 pos)
        {
            var diff = pos - v1;
            var nVec = (v2 - v1).normalized;
            var d = Vector3.Dot(nVec, diff);

            if (d < 0.0f)
            {
                return v1;
            }

            if (d * d > (v2 - v1).sqrMagnitude)
            {
                return v2;
            }

            var vecProj = nVec * d;
            return v1 + vecProj;
        }

        private void OnDrawGizmos()
        {
            // The gizmo reads the live child list and draws only when there are at least two
            // points to connect.
            if (transform.childCount <= 1)
            {
                return;
            }

            Gizmos.color = Color.green;
            for (var i = 1; i < transform.childCount; i++)
            {
                Gizmos.DrawLine(transform.GetChild(i - 1).position, transform.GetChild(i).position);
            }
        }
    }
}
