/*
 * Defines damage zone meta entries, at meta load time, for every projectile a weapon prefab can
 * fire, including nested ones. LoadNestedData reads the WeaponViewController on the root source
 * object and passes its projectile settings on. DefineProjectileDamageZone first recurses into
 * every projectile listed in each shooting trigger. It then defines a zone for the projectile
 * itself when its zone object yields a hexagon description. Each definition is keyed by a
 * Projectile meta link named after the projectile settings and is parented to the weapon's root
 * meta id.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ClientProjectileDamageZoneMetaLoadSystem : IMetaLoadNestedDataSystem
    {
        public void LoadNestedData(Contexts contexts,
                                   IMetaIdProvider metaIdProvider,
                                   MetaId rootId,
                                   MetaEntity rootEntity,
                                   GameObject rootSource)
        {
            WeaponViewController weaponViewController = rootSource.GetComponent<WeaponViewController>();
            // Weapons with no view controller or no projectile define nothing.
            if (weaponViewController == null || weaponViewController.projectile == null)
                return;

            ProjectileSettings projectile = weaponViewController.projectile;
            DefineProjectileDamageZone(contexts,
                                       metaIdProvider,
                                       rootId,
                                       projectile);
        }

        private static void DefineProjectileDamageZone(Contexts contexts,
                                                       IMetaIdProvider metaIdProvider,
                                                       MetaId rootId,
                                                       ProjectileSettings projectileSettings)
        {
            // Depth-first: nested projectiles are defined before the projectile that fires them.
            foreach (var projectileShootingTrigger in projectileSettings.shootingSettings)
            {
                foreach (var nestedProjectileSettings in projectileShootingTrigger.shootingSettings.projectiles)
                {
                    DefineProjectileDamageZone(contexts,
                                               metaIdProvider,
                                               rootId,
                                               nestedProjectileSettings);
                }
            }

            if (projectileSettings.zone == null)
                return;
            
            // A hexagon description placed directly on the zone object is preferred. Otherwise it
            // is taken from WeaponDamageZoneSettings.damageZone, but only if that is a hexagon
            // description. Any other description type defines nothing.
            HexagonDamageZoneDescription zoneDescription = projectileSettings.zone.GetComponent<HexagonDamageZoneDescription>();
            if (zoneDescription == null)
            {
                var weaponDamageZoneSettings = projectileSettings.zone.GetComponent<WeaponDamageZoneSettings>();
                if (weaponDamageZoneSettings == null)
                    return;

                zoneDescription = weaponDamageZoneSettings.damageZone as HexagonDamageZoneDescription;
                if (zoneDescription == null)
                    return;
            }
            
            // The settings object's name becomes the asset name. For a zone to spawn later, it
            // must exactly match an asset name in the weapon's DamageZoneGroupsMap, because
            // FindDamageZoneGroupId compares against AssetName.
            MetaSourceLink metaSourceLink = new MetaSourceLink(MetaSourceType.Projectile, projectileSettings.name);

            ClientDamageZoneUtils.DefineDamageZone(contexts.meta,
                                                   metaIdProvider,
                                                   rootId,
                                                   metaSourceLink,
                                                   zoneDescription);
        }
    }
}
