/*
 * Holds inspector-editable area-damage parameters for a weapon projectile and turns them into the
 * shared model type on request. AsModel builds that model from the current field values on its
 * first call and returns the same cached instance on every later call.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public class AoeDamageSettings : MonoBehaviour
    {
        private Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageSettings _cachedModel;

        public float radius = 2;

        public bool ignoreObstacles = false;

        [Tooltip("If set in true projectile will destroy with AOE damage not on hit only. OAE damage will be applied on the end of projectile lifecycle to.")]
        public bool destroyOnEndOfLifeCycle = false;
        
        public Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageSettings AsModel()
        {
            // Once the model is cached, later edits to radius or the flags are not reflected in
            // it.
            return _cachedModel ??= CreateModel();
        }

        private Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageSettings CreateModel()
        {
            return new(radius, ignoreObstacles, destroyOnEndOfLifeCycle);
        }
    }
}
