/*
 * Moves a projectile in a straight line along its velocity and, when it has gravity, bends that
 * velocity downward. One stateless instance is shared by every projectile that uses it.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    public sealed class DirectTrajectory : ITrajectory
    {
        public static readonly DirectTrajectory Instance = new DirectTrajectory();

        private DirectTrajectory()
        {
        }

        public Vector3 Next(Contexts contexts, ClientEntity entity, float dt, out bool orientationChanged)
        {
            var currentPosition = entity.position.value;
            var velocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
            orientationChanged = ApplyGravity(entity, dt, velocity);
            // The position step uses the velocity read before gravity, so the bent velocity only
            // affects the next frame. Example: position (0,10,0), velocity (10,0,0), gravity 10
            // and dt 0.1 return (1,10,0) and store velocity (10,-1,0).
            return currentPosition + velocity * dt;
        }

        private static bool ApplyGravity(ClientEntity entity, float dt, Vector3 velocity)
        {
            if (!entity.hasGravity)
            {
                return false;
            }

            var gravity = entity.gravity.Value;
            // Gravity that FloatUtils.AlmostZero judges zero within 0.01 leaves velocity untouched
            // and reports no orientation change.
            if (FloatUtils.AlmostZero(gravity, 0.01f))
            {
                return false;
            }
            
            velocity += Vector3.down * (gravity * dt);
            entity.ReplaceVelocity(velocity);
            return true;
        }
    }
}
