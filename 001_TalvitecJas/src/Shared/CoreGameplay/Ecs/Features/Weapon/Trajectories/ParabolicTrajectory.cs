/*
 * Moves a projectile along a ballistic arc. Each frame gravity pulls its velocity down and its
 * direction is pointed along the new velocity. One shared stateless instance serves every
 * projectile.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    public sealed class ParabolicTrajectory : ITrajectory
    {
        public static readonly ParabolicTrajectory Instance = new ParabolicTrajectory();

        private ParabolicTrajectory()
        {
        }

        public Vector3 Next(Contexts contexts, ClientEntity entity, float dt, out bool orientationChanged)
        {
            var position = entity.position.value;
            var velocity = entity.velocity.value;
            var gravity = entity.gravity.Value;
            var nextPosition = Next(position, gravity, dt, ref velocity);

            entity.ReplaceVelocity(velocity);
            if (entity.hasDirection && velocity.sqrMagnitude >= 0.01f)
            {
                entity.ReplaceDirection(velocity.normalized);
            }

            orientationChanged = true;
            return nextPosition;
        }

        /// <summary>
        /// Velocity changes before the position step, so the step uses the new velocity. Example:
        /// velocity (10,0,0), gravity 10 and dt 0.1 give velocity (10,-1,0) and a move of
        /// (1,-0.1,0).
        /// </summary>
        public Vector3 Next(Vector3 position, float gravity, float deltaTime, ref Vector3 velocity)
        {
            velocity += Vector3.down * (gravity * deltaTime);
            return position + velocity * deltaTime;
        }
    }
}
