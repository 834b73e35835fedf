/*
 * ProjectileModel is a read/write view over one client projectile entity. Reads map to its
 * components with defaults for absent optional ones, and writes add, replace or remove components
 * as needed. The file also declares two client components: the next-position record written by the
 * hit-scan scheduler, and a rotation transform with a speed.
 */
using Entitas;
using JetBrains.Annotations;
using PureAttribute = System.Diagnostics.Contracts.PureAttribute;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public readonly struct ProjectileModel {
        public readonly ClientEntity Entity;

        public ProjectileModel(ClientEntity entity) {
            Entity = entity;
        }

        /// <summary>
        /// Allowed exactly when the entity lacks the deprecate-hit-prediction flag.
        /// </summary>
        [Pure]
        public bool IsHitPredictionAllowed => !IsHitPredictionDeprecated;

        [Pure]
        public bool IsHitPredictionDeprecated => Entity.isDeprecateHitPrediction;

        /// <summary>
        /// Position and Direction assume the components exist, while Velocity and Speed fall back
        /// to zero.
        /// </summary>
        [Pure]
        public Vector3 Position => Entity.position.value;

        [Pure]
        public Vector3 Direction => Entity.direction.value;

        public Vector3 Velocity {
            [Pure] get => Entity.hasVelocity ? Entity.velocity.value : Vector3.zero;
            // Setting velocity also keeps Direction equal to its normalized value, adding either
            // component if missing. A zero velocity yields a zero direction.
            set {
                var entity = Entity;
                if (Entity.hasVelocity)
                    entity.velocity.value = value;
                else
                    entity.AddVelocity(value);

                if (entity.hasDirection) {
                    entity.direction.value = value.normalized;
                } else {
                    entity.AddDirection(value.normalized);
                }
            }
        }

        public float MaxPredictionTime {
            get => Entity.hasMaxPredictionTime ? Entity.maxPredictionTime.value : 0f;
            set {
                // Zero or negative removes the component, so setting -1 reads back as 0.
                if (value <= 0.0f) {
                    if (Entity.hasMaxPredictionTime)
                        Entity.RemoveMaxPredictionTime();
                    return;
                }

                Entity.ReplaceMaxPredictionTime(value);
            }
        }

        public float Gravity {
            // Requires a gravity component on the entity; the setter adds one if absent via
            // Replace.
            get => Entity.gravity.Value;
            set => Entity.ReplaceGravity(value);
        }

        public float Speed => !Entity.hasVelocity ? 0f : Entity.velocity.value.magnitude;

        /// <summary>
        /// Requires a trajectory component, unlike the hit-scan scheduler, which falls back to
        /// DirectTrajectory.
        /// </summary>
        [Pure]
        public ITrajectory GetAppliedTrajectory() => Entity.projectileTrajectory.Trajectory;

        public void SetTrajectory(ITrajectory newTrajectory) {
            Entity.ReplaceProjectileTrajectory(newTrajectory);
        }

        public TrajectoryResult SetTrajectory(Contexts contexts,
                                              ITrajectoryFactory factory,
                                              Vector3 aimPoint,
                                              Maybe<AimTargetComponent> target) {
            // Passes this model by value. The copy wraps the same entity, so the factory's writes
            // land on it.
            return factory.ApplyProjectileTrajectory(contexts, this, aimPoint, target);
        }
    }

    [Client]
    public class ProjectileNextPositionComponent : IComponent {
        /// <summary>
        /// The point the projectile will move to, computed by the hit-scan scheduling system. The
        /// scheduler writes the trajectory's completed flag into orientationChanged.
        /// </summary>
        public Vector3 position;
        public bool orientationChanged;
    }

    [Client]
    public class ProjectileRotationComponent : IComponent {
        public Transform transform;
        public float speed;
    }
}
