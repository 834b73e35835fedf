/*
 * Editor settings for homing launches: a start trajectory plus tuning values. The tuning values
 * are exposed only through explicit IHomingSettings members, so consumers read the private fields
 * through that interface.
 */
#pragma warning disable CS8618
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileHomingLaunchSettings : IHomingSettings {
        /// <summary>
        /// Has no default, so dispersion is zero unless it is set in the inspector.
        /// </summary>
        [SerializeField] private float aimPointRadiusDispersion;

        [SerializeField] [Tooltip("When set and shooter has target it will ignore original spawn point direction.")]
        public bool ignoreSpawnPointDirection;

        [Header("Start trajectory")] [SerializeField] [OneOf]
        public ProjectileTrajectorySettingsContainer startTrajectory;

        /// <summary>
        /// Defaults: 1 for the original trajectory time, prediction distance between 10 and 100,
        /// prediction time up to 2, and rotation speed from 95 to 360.
        /// </summary>
        [SerializeField] private float originalTrajectoryTime = 1f;
        [SerializeField] private float maxDistancePredict = 100f;
        [SerializeField] private float minDistancePredict = 10f;
        [SerializeField] private float maxTimePrediction = 2f;
        [SerializeField] private float minRotationSpeed = 95f;
        [SerializeField] private float maxRotationSpeed = 360f;

        /// <summary>
        /// Explicit implementations keep these values out of the public surface of the concrete
        /// type; cast to IHomingSettings to read them.
        /// </summary>
        float IHomingSettings.OriginalTrajectoryTime => originalTrajectoryTime;
        float IHomingSettings.MinRotateSpeed => minRotationSpeed;
        float IHomingSettings.MaxRotateSpeed => maxRotationSpeed;
        float IHomingSettings.MaxDistancePredict => maxDistancePredict;
        float IHomingSettings.MinDistancePredict => minDistancePredict;
        float IHomingSettings.MaxTimePrediction => maxTimePrediction;
        float IHomingSettings.AimPointRadiusDispersion => aimPointRadiusDispersion;
    }
}
