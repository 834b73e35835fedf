/*
 * Keeps the hangar's 3D view entities keyed by SlotNumber. It builds them from a player's state
 * for a faction and replaces or removes characters and weapons slot by slot. OnCreateEntity and
 * OnRemoveEntity carry the slot and its MetaViewEntity, so listeners can follow additions and
 * removals.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;

namespace Talvitec.Jas.Client.View.Hangar
{
    public interface IHangarViewService : IDisposable
    {
        GameEvent<GameEventPairtArgs<SlotNumber, MetaViewEntity>> OnCreateEntity { get; }
        GameEvent<GameEventPairtArgs<SlotNumber, MetaViewEntity>> OnRemoveEntity { get; }

        void CreateDropTeam(JasPlayer playerState, Faction faction);
        void ReplaceCharacterAtSlot(SlotNumber slot, Character character);
        void RemoveWeaponAtAtSlot(SlotNumber slot, SlotNumber weaponSlot);
        MetaViewEntity GetViewEntityBySlot(SlotNumber slot);
        /// <summary>
        /// Puts the weapon blueprint newWeaponDescriptionId into weaponSlot of the character at
        /// characterSlot; like the other weapon calls, it takes both slots.
        /// </summary>
        void ReplaceWeaponAtSlot(
            SlotNumber characterSlot, SlotNumber weaponSlot, BlueprintId newWeaponDescriptionId);
        /// <summary>
        /// Enumerates every slot paired with its view entity.
        /// </summary>
        IEnumerable<KeyValuePair<SlotNumber, MetaViewEntity>> Entities();
        void ChangeSelectWeapon(SlotNumber characterSlot, SlotNumber weaponSlot, bool selected);
        bool CheckHasWeaponOnCharacterSlot(SlotNumber characterSlot, SlotNumber weaponSlot);
        void UpdateSlot(JasPlayer playerState, Faction faction, SlotNumber slot);
    }
}
