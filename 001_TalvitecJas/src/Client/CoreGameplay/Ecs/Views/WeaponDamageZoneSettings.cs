/*
 * Lets a weapon prefab define its damage zone in the meta context, tagging it with a weapon source
 * link named after the root GameObject.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponDamageZoneSettings : MonoBehaviour, IMetaNestedDescriptionProvider
    {
        public DamageZoneDescriptionBase damageZone;

        public void CreateMetaObjects(MetaContext metaContext, IMetaIdProvider metaIdProvider, GameObject rootSource, MetaId rootId)
        {
            // The source name comes from the root object passed in, not from this component's own
            // object.
            var source = new MetaSourceLink(MetaSourceType.Weapon, rootSource.name);
            ClientDamageZoneUtils.DefineDamageZone(metaContext, metaIdProvider, rootId, source, damageZone);
        }
    }
}
