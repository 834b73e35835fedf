/*
 * A ScriptableObject asset that gathers the settings for one projectile type: damage, model,
 * lifecycle, launch, speed, volume, hit rules, damage mode, spawn zone, visual effects and nested
 * shooting triggers. The OneOf groups are choice containers whose selected key picks the active
 * option. OnValidate keeps hitRules.commonMask in sync with the rule list.
 */
using Talvitec.Jas.Client.VFX;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.EditorExtensions;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [CreateAssetMenu(fileName = "ProjectileSettings", menuName = "JAS/Projectile setting")]
    public class ProjectileSettings : ScriptableObject {
        /// <summary>
        /// Default damage of 1000, used when the asset sets nothing else.
        /// </summary>
        [SerializeField] public int damage = 1000;

        [SerializeField] public ExtendedAssetGameObjectReference modelReference;
        public string balancePrefix;

        [Header("Life cycle settings")]
        [SerializeField] [OneOf]
        public ProjectileLifecycleSettings lifeCycle;

        [Header("Launch settings")]
        [SerializeField] [OneOf]
        public ProjectileLaunchSettings launchSettings;

        [Header("Speed settings")]
        [SerializeField]
        [OneOf]
        public ProjectileSpeedSettings speedSettings;

        [Header("Volume settings")]
        [SerializeField]
        [OneOf]
        public ProjectileSerializableVolumeSettings volume;

        [Header("Hit settings")]
        [SerializeField]
        public HitDescription hitRules;

        /// <summary>
        /// CreateHitResolverFactory on this turns the chosen mode into the factory that equips
        /// spawned projectiles.
        /// </summary>
        [SerializeField] [OneOf]
        public ProjectileDamageSettings hitDamage;

        [Header("Spawn zone")] [SerializeField]
        public GameObject zone;

        [Header("Visual effects")] [SerializeField]
        public ExtendedAssetGameObjectReference muzzleVfxReference;

        public ViewVariantSettings muzzleVfxView;

        [SerializeField] public ExtendedAssetGameObjectReference hitVfxReference;
        public ViewVariantSettings hitVfxView;

        [Header("Shooting settings")]
        [Tooltip("If projectile should spawn projectiles")]
        [SerializeField] public ProjectileShootingTrigger[] shootingSettings;


        /// <summary>
        /// Unity calls OnValidate in the editor when the asset is loaded or changed. It combines
        /// every rule's mask with OR; for example, masks 2 and 4 give 6. If hitRules or its rule
        /// list is null, it returns early and commonMask stays as it was.
        /// </summary>
        public void OnValidate() {
            if (hitRules?.Rules == null) {
                return;
            }

            // Starts from zero so that removed rules do not leave stale bits in the mask.
            var mask = 0;
            foreach (var rule in hitRules.Rules) {
                mask |= rule.mask.value;
            }

            hitRules.commonMask = mask;
        }
    }
}
