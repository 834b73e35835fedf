/*
 * Tracks a distance value against a maximum and reports when the two lie within 0.001 of each
 * other.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    public class DistanceLifecycleComponent : IComponent
    {
        public float TrackedValue;
        public float MaxValue;
    }

    public static class TrackDistanceComponentCompanion
    {
        private const double MaxDistanceTolerance = 0.001;

        public static bool IsMaxDistanceReached(this DistanceLifecycleComponent track)
        {
            // The difference is absolute, so a tracked value that passes MaxValue by more than
            // 0.001 reads as not reached.
            return Mathf.Abs(track.MaxValue - track.TrackedValue) <= MaxDistanceTolerance;
        }
    }
}
