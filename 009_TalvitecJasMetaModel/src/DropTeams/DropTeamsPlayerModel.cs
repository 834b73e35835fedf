/*
 * Models a player's drop team for one faction as a list of slots, each keeping its state in a
 * LazyBundle it is given. A slot counts as open once its bundle holds the "unlocked" flag or a
 * "character" value; otherwise its description's requirements decide. Unlock runs the
 * requirements' Unlock before writing the flag, so if that call throws, the flag stays unset.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Equips;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class PlayerDropTeam
    {
        public readonly Faction Faction;
        public readonly IReadOnlyList<PlayerDropTeamSlot> Slots;

        public PlayerDropTeam(Faction faction, IReadOnlyList<PlayerDropTeamSlot> slots)
        {
            Faction = faction;
            Slots = slots;
        }
    }

    public sealed class PlayerDropTeamSlot : IEquipmentSlot
    {
        private static readonly BundleKey Unlocked = "unlocked";
        private static readonly BundleKey Character = "character";

        public readonly DropTeamSlotDescription Description;
        private readonly LazyBundle _backedBundle;

        public PlayerDropTeamSlot(int slotIndex, DropTeamSlotDescription description, LazyBundle backedBundle)
        {
            Index = slotIndex;
            Description = description;
            _backedBundle = backedBundle;
        }

        public int Index { get; set; }

        public bool IsLocked(IUnlocker unlocker)
        {
            // A stored character counts as open even without the flag, so a slot equipped without
            // Unlock still reads as unlocked.
            if (_backedBundle.Find(Unlocked).HasValue || _backedBundle.Find(Character).HasValue)
                return false;

            return Description.Requirements.IsLocked(unlocker);
        }

        public bool TryGetEquipment(out ItemId equipmentId)
        {
            return _backedBundle.TryGetAsItemId(Character, out equipmentId);
        }

        public void SetEquipmentId(Maybe<ItemId> equipmentId)
        {
            // An empty Maybe removes the key, so IsLocked afterwards depends on the flag or the
            // requirements again.
            if (equipmentId.TryGet(out var value))
                _backedBundle[Character] = value;
            else
                _backedBundle.Remove(Character);
        }

        public void Unlock(IUnlocker unlocker)
        {
            // Only the flag is checked, so a slot that is open merely because it holds a character
            // still passes and has its requirements unlocked.
            if (_backedBundle.Find(Unlocked).HasValue)
                throw new System.InvalidOperationException("Slot already unlocked");

            Description.Requirements.Unlock(unlocker);
            _backedBundle[Unlocked] = true;
        }
    }
}
