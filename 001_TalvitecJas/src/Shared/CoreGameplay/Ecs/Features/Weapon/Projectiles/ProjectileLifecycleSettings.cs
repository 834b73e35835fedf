/*
 * Lets the editor choose between a distance and a time lifecycle; ToCoreModel converts the choice
 * into the matching IProjectileLifeCycle.
 */
using System;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileLifecycleSettings {
        public const int DistanceKey = 0, TimeKey = 1;

        [SerializeField] public int selected;
        [SerializeField, Choice(DistanceKey)] public ProjectileLifeByDistanceSettings distance;
        [SerializeField, Choice(TimeKey)] public ProjectileLifeByTimeSettings time;

        /// <summary>
        /// Any selected value other than DistanceKey builds a time lifecycle. A new object is
        /// created on every call.
        /// </summary>
        public IProjectileLifeCycle ToCoreModel() {
            return selected == DistanceKey
                ? new ProjectileLifeByDistance(distance.distance)
                : new ProjectileLifeByTime(time.lifeTimeSeconds);
        }
    }

    [Serializable]
    public class ProjectileLifeByDistanceSettings {
        /// <summary>
        /// Default maximum distance of 1000, used when the asset sets nothing else.
        /// </summary>
        [SerializeField] public float distance = 1000f;
    }

    [Serializable]
    public class ProjectileLifeByTimeSettings {
        /// <summary>
        /// Default lifetime of 2 seconds.
        /// </summary>
        [SerializeField] public float lifeTimeSeconds = 2f;
    }
}
