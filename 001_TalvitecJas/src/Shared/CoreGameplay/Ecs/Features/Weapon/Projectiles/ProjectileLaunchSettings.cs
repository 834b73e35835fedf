/*
 * Lets the editor choose between a simple and a homing launch. selected holds SimpleLaunchKey or
 * HomingLaunchKey, and Choice links each field to its key.
 */
using System;
using Talvitec.Jas.Shared.EditorExtensions;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileLaunchSettings {
        [PublicAPI] public const int SimpleLaunchKey = 0, HomingLaunchKey = 1;

        [SerializeField] public int selected;
        [SerializeField, Choice(SimpleLaunchKey)] public ProjectileSimpleLaunchSettings simple;
        [SerializeField, Choice(HomingLaunchKey)] public ProjectileHomingLaunchSettings homing;
    }
}
