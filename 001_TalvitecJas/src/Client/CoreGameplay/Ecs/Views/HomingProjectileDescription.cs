/*
 * Supplies homing projectile settings through IHomingSettings and, when a projectile is launched,
 * sets its speed and attaches a HomingTrajectory. The velocity comes from the weapon balance's
 * constant speed. The trajectory chases the locked target's entity when there is one and otherwise
 * the fixed aim point. Hit prediction is reported deprecated, and the maximum prediction time step
 * is left empty.
 */
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class HomingProjectileDescription : ProjectileDescriptionBase, IHomingSettings
    {
        [SerializeField] private float originalTrajectoryTime = 1f;
        [SerializeField] private float originalTrajectorySpeed = 300f;
        [SerializeField] private float maxDistancePredict = 100f;
        [SerializeField] private float minDistancePredict = 10f;
        [SerializeField] private float maxTimePrediction = 2f;
        [SerializeField] private float minRotationSpeed = 95f;
        [SerializeField] private float maxRotationSpeed = 360f;
        [SerializeField] private float aimPointRadiusDispersion;
        
        public float OriginalTrajectoryTime => originalTrajectoryTime;
        public float OriginalTrajectorySpeed => originalTrajectorySpeed;
        public float MinRotateSpeed => minRotationSpeed;
        public float MaxRotateSpeed => maxRotationSpeed;
        public float MaxDistancePredict => maxDistancePredict;
        public float MinDistancePredict => minDistancePredict;
        public float MaxTimePrediction => maxTimePrediction;
        public float AimPointRadiusDispersion => aimPointRadiusDispersion;

        protected override bool IsHitPredictionDeprecated()
        {
            return true;
        }

        protected override void SetVelocity(ProjectileModel projectile,
            Vector3 direction, WeaponBalanceComponent balance)
        {
            // A zero direction gives zero velocity, since Unity's normalized returns zero for zero
            // vectors.
            projectile.Velocity = direction.normalized * balance.constantSpeed.Speed;
        }

        protected override void SetMaxPredictionTime(ProjectileModel projectile)
        {
        }

        protected override TrajectoryResult SetTrajectory(ProjectileModel projectile,
            WeaponBalanceComponent balance, Contexts contexts, Vector3 aimPoint, Maybe<AimTargetComponent> target, Vector3 direction)
        {
            // The trajectory is stored on the projectile's entity, and the factory's result is
            // passed back to the caller.
            var trajectory = CreateTrajectory(contexts, projectile, balance, aimPoint, target, out var trajectoryResult);
            projectile.Entity.ReplaceProjectileTrajectory(trajectory);
            return trajectoryResult;
        }

        private HomingTrajectory CreateTrajectory(Contexts contexts, ProjectileModel projectile,
            WeaponBalanceComponent balance, Vector3 aimPoint, Maybe<AimTargetComponent> targetOpt, out TrajectoryResult trajectoryResult)
        {
            var trajectoryFactory = GetTrajectoryFactory();
            // The factory is called before GetAppliedTrajectory is read below, so the homing
            // trajectory wraps what the factory applied.
            trajectoryResult = trajectoryFactory.ApplyProjectileTrajectory(contexts, projectile, aimPoint, targetOpt);
            var targetOrPosition = GetTargetOrPosition(targetOpt, aimPoint);
            // Without a target, aim point index 0 is used.
            var aimPointIndex = 0;
            if (targetOpt.TryGet(out var target))
            {
                aimPointIndex = target.aimPointIndex;
            }
            // Homing tuning here comes from balance.homingSettings, not from this object's
            // serialized fields.
            return new HomingTrajectory(balance.homingSettings, targetOrPosition, projectile.GetAppliedTrajectory(),
                aimPointIndex);
        }

        private static Either<CcgEntityId, Vector3> GetTargetOrPosition(Maybe<AimTargetComponent> targetOpt,
            Vector3 aimPoint)
        {
            if (!targetOpt.TryGet(out var target))
            {
                // Left carries the target's entity id for tracking; Right carries a fixed world
                // point when nothing is locked.
                return Either<CcgEntityId, Vector3>.Right(aimPoint);
            }

            return Either<CcgEntityId, Vector3>.Left(target.id);
        }
    }
}
