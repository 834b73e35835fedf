/*
 * Lets the editor choose between point and area damage and turns that choice into the hit resolver
 * factory a projectile uses.
 */
using System;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Serializable]
    public class ProjectileDamageSettings {
        public const int PointDamageKey = 0, AoeDamageKey = 1;

        [SerializeField] public int selected;
        [SerializeField, Choice(PointDamageKey)] public ProjectilePointDamageSettings pointDamage;
        [SerializeField, Choice(AoeDamageKey)] public ProjectileAoeDamageSettings aoeDamage;

        /// <summary>
        /// Any selected value other than PointDamageKey falls through to area damage. Point damage
        /// returns one shared factory, while area damage builds a new factory and settings object
        /// on each call from the current field values.
        /// </summary>
        public IProjectileHitResolverFactory CreateHitResolverFactory() {
            if (selected == PointDamageKey) {
                return PointHitResolverFactory.Instance;
            }

            // Copies radius and both flags into a fixed AoeDamageSettings, so later inspector
            // edits do not change a factory that already exists.
            return new AoeHitResolverFactory(new AoeDamageSettings(aoeDamage.radius, aoeDamage.ignoreObstacles, aoeDamage.destroyOnEndOfLifeCycle));
        }
    }

    [Serializable]
    public class ProjectilePointDamageSettings { }

    [Serializable]
    public class ProjectileAoeDamageSettings {
        [SerializeField] [Tooltip("Is damage ignores obstacles.")]
        public bool ignoreObstacles;

        [Tooltip("If set in true projectile will destroy with AOE damage not on hit only. OAE damage will be applied on the end of projectile lifecycle to.")]
        public bool destroyOnEndOfLifeCycle;

        [SerializeField] [Tooltip("A radius of AOE damage.")]
        public float radius = 2f;
    }
}
