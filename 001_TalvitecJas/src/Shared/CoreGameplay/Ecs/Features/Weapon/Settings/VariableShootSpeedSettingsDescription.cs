using System;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Settings {
    [Serializable]
    public class VariableShootSpeedSettingsDescription {
        /// <summary>
        /// Default curve is flat at 1 between 0 and 1, so the speed scale stays unchanged until the
        /// curve is edited.
        /// </summary>
        [SerializeField] public AnimationCurve speedScale = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));

        [SerializeField] public float timeScalePoints = 5f;

        /// <summary>
        /// A speed on what points are collecting.
        /// </summary>
        [SerializeField] public float timeScalePointsUpSpeed = 1.0f;

        /// <summary>
        /// A speed on what points are decreasing.
        /// </summary>
        [SerializeField] public float timeScalePointsDownSpeed = 0.5f;

        /// <summary>
        /// Interval bounds between shots; defaults are 0.01 and 0.12.
        /// </summary>
        [SerializeField] public float minTimeBetweenShots = 0.01f;

        [SerializeField] public float maxTimeBetweenShots = 0.12f;

        [SerializeField] public bool resetSpeedAfterReloading = true;
    }
}
