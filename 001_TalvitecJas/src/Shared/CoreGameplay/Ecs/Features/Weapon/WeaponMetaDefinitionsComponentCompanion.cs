/*
 * Extension methods that turn WeaponMetaDefinitionsComponent fields into attribute value
 * definitions keyed by the predefined weapon attribute ids. Damage becomes an int attribute and
 * multiple targets an optional int, matching how WeaponLoadMetaDataSystem builds that attribute
 * from prefabs.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static class WeaponMetaDefinitionsComponentCompanion
    {
        public static AttributeValueDefinition<int> DamageAttribute(this WeaponMetaDefinitionsComponent definitions)
        {
            return AttributDefinition.Int(MetaPredefinedAttributes.Weapon.Damage, definitions.damage);
        }

        public static AttributeValueDefinition<Maybe<int>> MultipleTargetsAttribute(
            this WeaponMetaDefinitionsComponent definitions)
        {
            return AttributDefinition.IntOpt(MetaPredefinedAttributes.Weapon.MultipleTargets,
                definitions.multipleTargets);
        }
    }
}
