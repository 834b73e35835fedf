/*
 * Per-weapon balance values read by the shooting loop and the aim system, plus plain holders for
 * projectile speed and homing settings.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    public class WeaponBalanceComponent : IComponent
    {
        public int damage;
        public IHitDescription hit;

        public WeaponShootingSpeedSettings shootingSpeed;
        /// <summary>
        /// When set, every shot starts a reload, and shots may continue during that reload once the
        /// shot delay has passed since the last shot.
        /// </summary>
        public bool reloadAllowsShoot;
        /// <summary>
        /// A value above zero makes a finished reload clear the Shoot flag.
        /// </summary>
        public float delayBeforeShot;
        /// <summary>
        /// When present, shots come in bursts, and a burst ends early if a reload starts.
        /// </summary>
        public Maybe<WeaponBurstModeDescription> burst;
        
        public bool lockRotation;

        // Reload settings
        public uint reloadRoundsPerIteration;
        /// <summary>
        /// Each reload step adds reloadRoundsPerIteration rounds, capped at clipSize, and waits
        /// reloadIterationTime before the next step.
        /// </summary>
        public float reloadIterationTime;

        public float aimDistance;
        public uint clipSize;
        public bool dontShootWithoutTarget;
        /// <summary>
        /// Rounds taken per shot, never more than remain in the clip.
        /// </summary>
        public uint roundsPerShot;
        /// <summary>
        /// Projectiles spawned per consumed round.
        /// </summary>
        public uint projectilesInRound;
        public float customRange;

        //Stray
        public float strayFactorHorizontal;
        public float strayFactorVertical;
        
        //Projectile
        public Maybe<ProjectileRandomizationSettings> randomization;
        /// <summary>
        /// Chosen by projectile number modulo the array length; an empty array or a null first
        /// entry stops shooting.
        /// </summary>
        public IProjectileFactory[] projectileFactories;
        public ConstantSpeed constantSpeed;
        public DynamicSpeed dynamicSpeed;
        public HomingLaunchSettings homingSettings;
        public IProjectileLifeCycle projectileLifeCycle;
        public IProjectileHitResolverFactory hitResolverFactory;
    }

    public class ConstantSpeed
    {
        public readonly float Speed;

        public ConstantSpeed(float speed)
        {
            Speed = speed;
        }
    }
    
    public class DynamicSpeed
    {
        public readonly AnimationCurve SpeedCurve;
        public readonly float StartSpeed;
        public readonly float EndSpeed;
        public readonly float SpeedChangeTime;

        public DynamicSpeed(AnimationCurve speedCurve, float startSpeed, float endSpeed, float speedChangeTime)
        {
            SpeedCurve = speedCurve;
            StartSpeed = startSpeed;
            EndSpeed = endSpeed;
            SpeedChangeTime = speedChangeTime;
        }
    }

    public class HomingLaunchSettings : IHomingSettings
    {
        /// <summary>
        /// The parameter order differs from the property order: the rotation speeds come after the
        /// prediction values.
        /// </summary>
        public HomingLaunchSettings(float originalTrajectoryTime, float maxDistancePredict, float minDistancePredict,
            float maxTimePrediction, float minRotationSpeed, float maxRotationSpeed, float aimPointRadiusDispersion)
        {
            OriginalTrajectoryTime = originalTrajectoryTime;
            MaxDistancePredict = maxDistancePredict;
            MinDistancePredict = minDistancePredict;
            MaxTimePrediction = maxTimePrediction;
            MinRotateSpeed = minRotationSpeed;
            MaxRotateSpeed = maxRotationSpeed;
            AimPointRadiusDispersion = aimPointRadiusDispersion;
        }

        public float OriginalTrajectoryTime { get; }
        public float MinRotateSpeed { get; }
        public float MaxRotateSpeed { get; }
        public float MaxDistancePredict { get; }
        public float MinDistancePredict { get; }
        public float MaxTimePrediction { get; }
        public float AimPointRadiusDispersion { get; }
    }
}
