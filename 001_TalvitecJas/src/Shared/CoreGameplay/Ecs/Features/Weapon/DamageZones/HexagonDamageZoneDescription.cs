/*
 * Describes a hexagonal damage zone. When meta is built it runs the base setup, then writes the
 * asset's name, height, radius, ground-snap flag and lifetime into the meta entity's
 * DamageZoneGeneratorComponent, adding the component if missing. The client-side generator later
 * reads these values, rounding the radius to whole hex rings.
 */
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class HexagonDamageZoneDescription : DamageZoneDescriptionBase
    {
        public GameObject asset;

        public float lifeTime = 30f;
        public float zoneRadius;
        public float maxHeight;
        public bool snapToGroundCenterPoint;
        
        public override void CreateMeta(MetaEntity zoneMeta)
        {
            base.CreateMeta(zoneMeta);
            var generatorComponent = zoneMeta.GetOrAdd<DamageZoneGeneratorComponent>();
            generatorComponent.asset.value = asset.name;
            generatorComponent.zoneHeight.value = maxHeight;
            generatorComponent.zoneRadius.value = zoneRadius;
            generatorComponent.zoneToGroundCenterPoint.value = snapToGroundCenterPoint;
            generatorComponent.lifeTime.value = lifeTime;
        }
    }
}
