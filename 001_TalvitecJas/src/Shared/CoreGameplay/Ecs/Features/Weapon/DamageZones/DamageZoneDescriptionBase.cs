/*
 * Inspector-set damage, group type and shield settings that CreateMeta writes into a meta entity's
 * DamageZoneDescriptionComponent. The base version adds no generator, so zones defined only
 * through it are skipped by ClientDamageZoneUtils.CreateDamageZoneFromMeta.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class DamageZoneDescriptionBase : MonoBehaviour
    {
        public DamageZoneGroupTypes damageZoneGroupType;
        public uint damage;
        public bool damageShields;
        
        public virtual void CreateMeta(MetaEntity zoneMeta)
        {
            DamageZoneDescriptionComponent damageZoneDescription = zoneMeta.GetOrAdd<DamageZoneDescriptionComponent>();
            damageZoneDescription.damage.value = damage;
            // The enum is stored as a byte value in an int field.
            damageZoneDescription.damageGroupType.value = (byte) damageZoneGroupType;
            damageZoneDescription.damageShields.value = damageShields;
        }
    }
}
