/*
 * Describes one initial drop team member: a character id plus optional weapon ids indexed by slot.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Config {
    public class PlayerInitialDropTeamMember {
        public readonly IReadOnlyList<Maybe<BlueprintId>> Weapons;
        public readonly BlueprintId CharacterId;
        
        public PlayerInitialDropTeamMember(BlueprintId characterId, IReadOnlyList<Maybe<BlueprintId>>  weapons) {
            Weapons = weapons;
            CharacterId = characterId;
        }
        /// <summary>
        /// Slots past the list end read as None, e.g. slot index 2 with two weapons; entries inside
        /// the list may also be None.
        /// </summary>
        public Maybe<BlueprintId> FindWeaponAtSlot(SlotNumber slotNumber) =>
            slotNumber.Index < Weapons.Count ? Weapons[slotNumber.Index] : Maybe<BlueprintId>.None;
    }
}
