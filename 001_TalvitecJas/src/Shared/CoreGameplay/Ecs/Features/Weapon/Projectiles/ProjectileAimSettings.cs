/*
 * Aim mode for spawned projectiles, set in the editor. selected holds one of the four integer
 * keys, and Choice links each nested field to its key.
 */
#pragma warning disable CS8618
using System;
using Talvitec.Jas.Shared.EditorExtensions;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileAimSettings {
        [PublicAPI]
        public const int None = 0,
            NearestVisible = 1,
            MultipleVisible = 2,
            CharacterTarget = 3;

        /// <summary>
        /// Should match one of the constants above; the key decides which field below applies.
        /// </summary>
        [SerializeField] public int selected;

        [SerializeField, Choice(None)] public AimEmpty none;

        [SerializeField, Choice(NearestVisible)]
        public AimVisibleTargets nearestVisible;

        [SerializeField, Choice(MultipleVisible)]
        public AimVisibleTargets multipleVisible;

        [SerializeField, Choice(CharacterTarget)]
        public AimEmpty characterTarget;

        [Serializable]
        public class AimEmpty { }

        /// <summary>
        /// Shared by both visible-target modes, but each mode has its own instance, so nearest and
        /// multiple can be tuned apart.
        /// </summary>
        [Serializable]
        public class AimVisibleTargets {
            [SerializeField] public bool enableTeamVisibleTracking;
            [SerializeField] public float radius;
        }
    }
}
