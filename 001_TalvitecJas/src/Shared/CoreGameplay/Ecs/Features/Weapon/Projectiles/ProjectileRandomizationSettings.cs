/*
 * Per-projectile randomization values: a radius and a speed scale range that defaults to
 * 0.75–1.25. FormerlySerializedAs lets Unity load data saved under the old field names.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileRandomizationSettings {
        [SerializeField] public float radius = 1.25f;
        [FormerlySerializedAs("speedDeviationLow")] [SerializeField] public float speedScaleLow = 0.75f;
        [FormerlySerializedAs("speedDeviationUp")] [SerializeField] public float speedScaleUp = 1.25f;
    }
}
