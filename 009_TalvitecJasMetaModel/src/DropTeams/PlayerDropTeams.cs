/*
 * Builds every faction's drop team from the config at construction, one slot per configured slot
 * description, and looks teams up by faction afterwards. Each slot's state lives in the player's
 * items under a generated item id made from the faction name and the slot index, wrapped in a
 * LazyBundle. Lookups throw InvalidOperationException for a faction the config did not list or an
 * out-of-range index.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class PlayerDropTeams
    {
        private readonly IReadOnlyDictionary<Faction, PlayerDropTeam> _dropTeams;

        public PlayerDropTeams(Player player, DropTeamsConfig config)
        {
            var dropTeams = new Dictionary<Faction, PlayerDropTeam>(config.FactionSlots.Count);
            foreach (var description in config.FactionSlots) {
                var lazyBundleSlots = new PlayerDropTeamSlot[description.Value.Count];

                for (var slotIndex = 0; slotIndex < description.Value.Count; slotIndex++) {
                    // The slot's index is both its array position and part of its backing item id,
                    // so reordering a faction's configured slots pairs the stored state with a
                    // different description.
                    lazyBundleSlots[slotIndex] = new PlayerDropTeamSlot(
                        slotIndex,
                        description.Value[slotIndex],
                        new LazyBundle(player.Items, SlotBackedItemId(description.Key, slotIndex))
                    );
                }
                
                dropTeams[description.Key] = new PlayerDropTeam(description.Key, lazyBundleSlots);
            }

            _dropTeams = dropTeams;
        }

        public IEnumerable<PlayerDropTeam> All => _dropTeams.Values;

        public IReadOnlyList<PlayerDropTeamSlot> GetSlots(Faction faction)
        {
            if (!_dropTeams.TryGetValue(faction, out var dropTeam))
                throw new InvalidOperationException($"Dropteam for faction '{faction.Name}' not found");

            return dropTeam.Slots;
        }

        public PlayerDropTeam GetDropTeam(Faction faction)
        {
            if (!_dropTeams.TryGetValue(faction, out var dropTeam))
                throw new InvalidOperationException($"Dropteam for faction '{faction.Name}' not found");
        
            return dropTeam;
        }
        
        public PlayerDropTeamSlot GetSlot(Faction faction, int slotIndex)
        {
            var slots = GetSlots(faction);
            if (slotIndex < 0 || slotIndex >= slots.Count)
                throw new InvalidOperationException($"Slot with index {slotIndex} not exist in {faction} dropteam");

            return slots[slotIndex];
        }
        
        private static ItemId SlotBackedItemId(Faction faction, int slotIndex) 
            => ItemId.ValueOf($"{faction.Name}_dropteam_slot_{slotIndex}" );
    }
}
