/*
 * Lets the editor choose a projectile volume. Point volume yields no volume settings, and variable
 * volume yields a start-to-end range shaped by a curve.
 */
using System;
using Talvitec.Jas.Shared.EditorExtensions;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileSerializableVolumeSettings {
        public const int PointVolumeKey = 0, VariableVolumeKey = 1;

        [SerializeField] public int selected;
        [SerializeField, Choice(PointVolumeKey)] public ProjectileLineVolumeSettings pointVolume;
        [SerializeField, Choice(VariableVolumeKey)] public ProjectileVariableVolumeSettings variableVolume;

        /// <summary>
        /// Any selected value other than PointVolumeKey selects variable volume. The curve's
        /// Evaluate is passed as a delegate bound to the curve object itself, so later edits to
        /// that curve's keys affect the settings created here.
        /// </summary>
        public Maybe<ProjectileVolumeSettings> ToCoreModel() =>
            selected == PointVolumeKey 
                ? Maybe<ProjectileVolumeSettings>.None 
                : Maybe.Some(new ProjectileVolumeSettings(
                    variableVolume.volumeCurve.Evaluate,
                    variableVolume.startVolume,
                    variableVolume.endVolume)
                );
    }

    [Serializable]
    public class ProjectileLineVolumeSettings { }

    [Serializable]
    public class ProjectileVariableVolumeSettings {
        /// <summary>
        /// Evaluated through the delegate in ToCoreModel; the start and end volumes bound the range
        /// it shapes.
        /// </summary>
        [SerializeField] public AnimationCurve volumeCurve;
        [SerializeField] public float startVolume;
        [SerializeField] public float endVolume;
    }
}
