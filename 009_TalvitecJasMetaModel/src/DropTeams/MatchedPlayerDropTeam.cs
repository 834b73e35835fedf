/*
 * Builds a read-only record of a drop team's members, keyed by slot number. From reads a live
 * PlayerDropTeam with the player's characters and weapons, copies ids, levels and perk levels into
 * member objects, and hands them to Create. Create stores each member's Data under its slot's
 * Index in one bundle and keeps the objects in a dictionary. Restore goes the other way,
 * rebuilding members from a snapshot whose keys are those indexes.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class MatchedPlayerDropTeam
    {
        public readonly BundleSnapshot Data;
        public readonly IReadOnlyDictionary<SlotNumber, MatchedPlayerDropTeamMember> Members;

        public static MatchedPlayerDropTeam Create(IEnumerable<(SlotNumber, MatchedPlayerDropTeamMember)> members)
        {
            var data = new Bundle();
            var memberDictionary = new Dictionary<SlotNumber, MatchedPlayerDropTeamMember>();

            // A repeated slot number makes Dictionary.Add throw, so a team never holds two members
            // for one slot.
            foreach (var (slotNumber, member) in members) {
                data[slotNumber.Index] = member.Data;
                memberDictionary.Add(slotNumber, member);
            }

            return new MatchedPlayerDropTeam(data.CreateSnapshot(), memberDictionary);
        }

        public static MatchedPlayerDropTeam Restore(BundleSnapshot data)
        {
            var members = new Dictionary<SlotNumber, MatchedPlayerDropTeamMember>();

            // Each key is read as an int and turned back with SlotNumber.FromIndex, mirroring
            // Create, which wrote slotNumber.Index.
            foreach (var (slotKey, memberValue) in data) {
                var memberData = memberValue.AsBundleSnapshot();
                var member = MatchedPlayerDropTeamMember.Restore(memberData);
                members.Add(SlotNumber.FromIndex(slotKey.AsInt()), member);
            }

            return new MatchedPlayerDropTeam(data, members);
        }

        public static MatchedPlayerDropTeam From(JasPlayer player, PlayerDropTeam playerDropTeam)
        {
            var members = new List<(SlotNumber, MatchedPlayerDropTeamMember)>();
            var worldSlots = playerDropTeam.Slots;

            for (var slotIndex = 0; slotIndex < worldSlots.Count; slotIndex++) {
                // Empty slots are skipped, so the built team can have fewer members than the
                // faction has slots.
                if (!worldSlots[slotIndex].TryGetEquipment(out var itemId))
                    continue;

                var character = player.Characters.GetCharacter(itemId);

                var weapons = new Dictionary<SlotNumber, MatchedPlayerDropTeamWeapon>();
                // Weapons are keyed by the slot the character equips them in; each is looked up by
                // WeaponId to get its blueprint, level and perk levels.
                foreach (var charWeapon in character.GetEquippedWeapons()) {
                    var weapon = player.Weapons.GetWeapon(charWeapon.WeaponId);

                    weapons.Add(
                        charWeapon.Slot,
                        MatchedPlayerDropTeamWeapon.Create(
                            weapon.Description.Id,
                            weapon.Level(),
                            weapon.PerksLevels().Select(b => (b.Key, b.Value))
                        )
                    );
                }

                var worldMember = MatchedPlayerDropTeamMember.Create(
                    MatchedPlayerDropTeamCharacter.Create(
                        character.Description.Id,
                        character.Id,
                        character.Level(),
                        character.PerksLevels().Select(b => (b.Key, b.Value))
                    ),
                    weapons
                );

                // Slot numbers count from one here, so list position 0 becomes
                // SlotNumber.ValueOf(1).
                members.Add((SlotNumber.ValueOf(slotIndex + 1), worldMember));
            }

            return Create(members);
        }

        public MatchedPlayerDropTeam(BundleSnapshot data, IReadOnlyDictionary<SlotNumber, MatchedPlayerDropTeamMember> members)
        {
            Data = data;
            Members = members;
        }
    }
}
