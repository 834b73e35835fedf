/*
 * Simple projectile description: the velocity is the spawn direction times the balance's constant
 * speed, with a fixed maximum prediction time. The trajectory comes from the factory the base
 * class resolves. The serialized speed is only exposed through Speed and SpeedAttr.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class SimpleProjectileDescription : ProjectileDescriptionBase
    {
        [SerializeField]
        private float speed = 300;

        public float Speed => speed;

        [Range(0, 10)] 
        [Tooltip("Set 0 to disable max prediction time")] 
        [SerializeField] private float maxPredictionTime;
        
        /// <summary>
        /// Builds a new attribute definition on each read, keyed by the meta projectile-speed
        /// attribute with Speed as its value. Values are converted through AsDouble to float.
        /// </summary>
        public AttributeValueDefinition<float> SpeedAttr => new(
            MetaPredefinedAttributes.Weapon.ProjectileSpeed, Speed, value => (float)value.AsDouble()
        );

        /// <summary>
        /// Uses the balance's constant speed rather than the serialized speed field. Normalizing
        /// first means the incoming direction's length has no effect.
        /// </summary>
        protected override void SetVelocity(ProjectileModel projectile,
                                            Vector3 direction,
                                            WeaponBalanceComponent balance)
        {
            projectile.Velocity = direction.normalized * balance.constantSpeed.Speed;
        }

        protected override void SetMaxPredictionTime(ProjectileModel projectile)
        {
            projectile.MaxPredictionTime = maxPredictionTime;
        }

        /// <summary>
        /// Ignores the balance and direction parameters and delegates to the model with the aim
        /// point, optional target and cached trajectory factory.
        /// </summary>
        protected override TrajectoryResult SetTrajectory(ProjectileModel projectile, WeaponBalanceComponent balance,
                                                          Contexts contexts, Vector3 aimPoint, Talvitec.Meta.Engine.Core.Commons.Maybe<AimTargetComponent> target,
                                                          Vector3 direction)
        {
            return projectile.SetTrajectory(contexts, GetTrajectoryFactory(), aimPoint, target);
        }
    }
}
