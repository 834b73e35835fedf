/*
 * Editor settings for a simple launch: an opt-out from hit prediction, a cap on prediction time,
 * an override of the spawn direction, and the trajectory container.
 */
#pragma warning disable CS8618
using System;
using Talvitec.Jas.Shared.EditorExtensions;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileSimpleLaunchSettings {
        [SerializeField] [Tooltip("Projectile launch should not be affected with prediction is this option enabled")]
        public bool deprecateHitPrediction;

        /// <summary>
        /// Range only limits editing in the inspector to 0–10; values set from code are not clamped
        /// by it.
        /// </summary>
        [SerializeField, Range(0, 10)] [Tooltip("Set 0 to disable max prediction time")]
        public float maxPredictionTime;

        [SerializeField] [Tooltip("When set and shooter has target it will ignore original spawn point direction.")]
        public bool ignoreSpawnPointDirection;

        [Header("Trajectory")] [SerializeField] [OneOf]
        public ProjectileTrajectorySettingsContainer trajectory;
    }
}
