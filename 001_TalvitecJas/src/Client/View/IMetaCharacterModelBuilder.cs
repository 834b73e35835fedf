/*
 * Fluent builder for a character view. Each setter and weapon call returns the builder, so calls
 * chain before Build produces the MetaCharacterView.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.View
{
    public interface IMetaCharacterModelBuilder
    {
        IMetaCharacterModelBuilder SetParent(Transform parent);
        IMetaCharacterModelBuilder SetInitialPos(Vector3 initialPosition);
        IMetaCharacterModelBuilder SetInitialRotation(Quaternion initialRotation);
        /// <summary>
        /// Weapons can come from the defaults, from a character item's current loadout, or from an
        /// explicit list of slot and blueprint pairs.
        /// </summary>
        IMetaCharacterModelBuilder AddDefaultWeapons();
        IMetaCharacterModelBuilder AddCurrentWeapons(ItemId characterItem);
        IMetaCharacterModelBuilder AddWeapons(IReadOnlyList<(SlotNumber slotSlot, BlueprintId weaponModel)> weapons);
        
        MetaCharacterView Build();
    }
}
