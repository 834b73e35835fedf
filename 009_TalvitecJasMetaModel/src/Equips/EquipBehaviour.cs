/*
 * Keeps equipment items and indexed slots in step, so that an item's slot index and a slot's
 * equipment id point at each other. Every operation updates both sides, and lookups throw
 * InvalidOperationException when an id or index is unknown.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Equips
{
    public sealed class EquipBehaviour
    {
        private readonly IReadOnlyList<IEquipmentSlot> _slots;
        private readonly IReadOnlyList<IEquipment> _equipments;

        public EquipBehaviour(IReadOnlyList<IEquipmentSlot> slots, IReadOnlyList<IEquipment> equipments)
        {
            _slots = slots;
            _equipments = equipments;
        }

        public void EquipToSlot(int slotIndex, ItemId equipmentInstanceId)
        {
            var equipment = GetEquipment(equipmentInstanceId);
            var slot = GetSlot(slotIndex);

            // Free the slot the item sits in now, so it does not stay listed in two slots after
            // the move.
            if (equipment.IsEquipped(out var slotIndexForItem))
            {
                GetSlot(slotIndexForItem).SetEquipmentId(Maybe<ItemId>.None);
            }

            // Evict whatever occupies the target slot, clearing that item's slot index before the
            // new item takes the place.
            if (slot.TryGetEquipment(out var itemId))
            {
                GetEquipment(itemId).SetSlotIndex(Maybe<int>.None);
            }

            equipment.SetSlotIndex(Maybe.Some(slotIndex));
            slot.SetEquipmentId(Maybe.Some(equipmentInstanceId));
        }

        /// <summary>
        /// Does nothing on an empty slot; otherwise clears both the occupant's slot index and the
        /// slot.
        /// </summary>
        public void ReleaseSlot(int slotIndex)
        {
            var slot = GetSlot(slotIndex);
            if (!slot.TryGetEquipment(out var itemId))
            {
                return;
            }

            GetEquipment(itemId).SetSlotIndex(Maybe<int>.None);
            slot.SetEquipmentId(Maybe<ItemId>.None);
        }

        public void UnEquip(ItemId equipmentInstanceId)
        {
            var equipment = GetEquipment(equipmentInstanceId);
            if (!equipment.IsEquipped(out var slotIndex))
            {
                return;
            }

            GetSlot(slotIndex).SetEquipmentId(Maybe<ItemId>.None);
            equipment.SetSlotIndex(Maybe<int>.None);
        }

        /// <summary>
        /// SingleOrDefault also throws if two items share the id, so ids must be unique in the
        /// list.
        /// </summary>
        private IEquipment GetEquipment(ItemId equipmentId) =>
            _equipments.SingleOrDefault(e => e.Id == equipmentId)
            ?? throw new System.InvalidOperationException("Equipment with specified id not found: " + equipmentId);

        private IEquipmentSlot GetSlot(int slotIndex) =>
            _slots.SingleOrDefault(s => s.Index == slotIndex)
            ?? throw new System.InvalidOperationException("Slot with specified index not found: " + slotIndex);
    }
}
