/*
 * Simulates a projectile arc one time step at a time with `ParabolicTrajectory.Next` and casts a
 * ray along each segment against layer mask 1. The walk stops at the first hit, with the hit point
 * as the last point, or after 199 steps (at most 200 points). The returned data refers to this
 * instance's internal list, which the next `Calc` clears and refills, so earlier results change
 * along with it.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    public class ParabolicTrajectoryGuideline
    {
        private readonly List<Vector3> _pointsList = new List<Vector3>();
        private readonly RaycastHit[] _raycastHits = new RaycastHit[10];
        private readonly int maxIteration = 200;

        public ParabolicTrajectoryBuildData Calc(Vector3 fromPosition, Vector3 velocity, float gravity,
            float deltaTime)
        {
            _pointsList.Clear();
            var lastPosition = fromPosition;
            _pointsList.Add(fromPosition);
            var distance = 0f;
            // Starts at 1 because the start point already fills the first slot.
            for (var i = 1; i < maxIteration; i++)
            {
                var newPosition =
                    ParabolicTrajectory.Instance.Next(lastPosition, gravity, deltaTime, ref velocity);
                var displacement = newPosition - lastPosition;
                var raycastHitsCount = Physics.RaycastNonAlloc(new Ray(lastPosition, displacement), _raycastHits,
                    displacement.magnitude, 1);
                if (raycastHitsCount > 0)
                {
                    // The nearest of up to 10 hits ends the path, and only the partial segment up
                    // to it counts toward the distance.
                    var endPoint = PhysicsUtils.GetNearHit(_raycastHits, raycastHitsCount, lastPosition);
                    distance += (lastPosition - endPoint).magnitude;
                    _pointsList.Add(endPoint);
                    break;
                }

                // `distance` is the summed length of the segments, not the straight-line distance
                // from start to end.
                distance += displacement.magnitude;
                lastPosition = newPosition;
                _pointsList.Add(newPosition);
            }

            return new ParabolicTrajectoryBuildData(_pointsList, distance);
        }
    }

    public struct ParabolicTrajectoryBuildData
    {
        public readonly IReadOnlyList<Vector3> Points;
        public readonly Vector3 EndPoint;
        public readonly float Distance;

        public ParabolicTrajectoryBuildData(IReadOnlyList<Vector3> points, float distance)
        {
            Points = points;
            // Takes the last point, so `points` must not be empty; `Calc` always adds at least the
            // start point.
            EndPoint = points[^1];
            Distance = distance;
        }
    }
}
