/*
 * Limits a movement step so that an entity with a distance lifecycle does not go past the distance
 * it has left, and adds the distance it actually travels to the tracked total. One helper clips a
 * given from-to move. The other builds the step as velocity times dt and clips it the same way.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public static class MoveUtils
    {
        public static Vector3 RestrictMoveWithDistanceLifecycle(ClientEntity entity, Vector3 @from, Vector3 to)
        {
            if (!entity.hasDistanceLifecycle)
            {
                return to;
            }
            
            var lifecycle = entity.distanceLifecycle;
            // This is the remaining distance, floored at zero. For example, MaxValue 10 and
            // TrackedValue 8 give 2, so a 5-unit step is cut to 2 and TrackedValue reaches 10.
            var maxDistance = Mathf.Max(0, lifecycle.MaxValue - lifecycle.TrackedValue);
            var delta = to - from;
            var deltaMag = delta.magnitude;
            if (deltaMag >= maxDistance)
            {
                to = from + delta.normalized * maxDistance;
                deltaMag = maxDistance;
            }
            lifecycle.TrackedValue += deltaMag;
            
            return to;
        }
        
        /// <summary>
        /// Without a distance lifecycle, the result is just currentPosition plus velocity times dt.
        /// </summary>
        public static Vector3 MoveForward(ClientEntity entity, Vector3 currentPosition, float dt)
        {
            var delta = entity.velocity.value * dt;

            if (entity.hasDistanceLifecycle)
            {
                var lifecycle = entity.distanceLifecycle;

                var maxDistance = Mathf.Max(0, lifecycle.MaxValue - lifecycle.TrackedValue);

                var deltaMag = delta.magnitude;
                if (deltaMag >= maxDistance)
                {
                    delta = delta.normalized * maxDistance;
                    deltaMag = maxDistance;
                }

                lifecycle.TrackedValue += deltaMag;
            }

            return currentPosition + delta;
            
        }
    }
}
