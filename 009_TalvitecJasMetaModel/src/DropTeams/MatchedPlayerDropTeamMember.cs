/*
 * Pairs a character with its weapons by slot and keeps both the objects and a BundleSnapshot of
 * them. The snapshot has a "c" entry holding the character's data and a "w" bundle mapping each
 * weapon slot's Index to that weapon's data. Create builds this layout from objects; Restore
 * parses it back, wrapping each nested snapshot in a new Bundle before handing it to the character
 * or weapon Restore.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public class MatchedPlayerDropTeamMember
    {
        private static readonly BundleKey CharacterKey = "c";
        private static readonly BundleKey WeaponsKey = "w";

        public readonly BundleSnapshot Data;

        public readonly MatchedPlayerDropTeamCharacter Character;
        public readonly IReadOnlyDictionary<SlotNumber, MatchedPlayerDropTeamWeapon> Weapons;

        public static MatchedPlayerDropTeamMember Create(MatchedPlayerDropTeamCharacter character, IReadOnlyDictionary<SlotNumber, MatchedPlayerDropTeamWeapon> weapons)
        {
            var weaponsData = new Bundle();
            foreach (var (slot, weapon) in weapons) {
                // Weapons are stored under slot.Index, which Restore reads back through
                // SlotNumber.FromIndex.
                weaponsData[slot.Index] = weapon.ToBundleSnapshot();
            }

            var weaponsSnapshot = weaponsData.CreateSnapshot();

            var dataBundle = new Bundle {
                [CharacterKey] = character.ToBundleSnapshot(),
                [WeaponsKey] = weaponsSnapshot
            };

            var data = dataBundle.CreateSnapshot();

            return new MatchedPlayerDropTeamMember(data, character, weapons);
        }

        public static MatchedPlayerDropTeamMember Restore(BundleSnapshot data)
        {
            var characterSnapshot = data[CharacterKey].AsBundleSnapshot();
            // The character's Restore takes a Bundle rather than a snapshot, so the snapshot is
            // wrapped first.
            var characterData = new Bundle(characterSnapshot);
            var character = MatchedPlayerDropTeamCharacter.Restore(characterData);

            var weaponsSnapshot = data[WeaponsKey].AsBundleSnapshot();
            var weapons = new Dictionary<SlotNumber, MatchedPlayerDropTeamWeapon>();

            foreach (var (slotKey, weaponValue) in weaponsSnapshot) {
                var weaponSnapshot = weaponValue.AsBundleSnapshot();

                var weaponData = new Bundle(weaponSnapshot);
                var weapon = MatchedPlayerDropTeamWeapon.Restore(weaponData);
                weapons.Add(SlotNumber.FromIndex(slotKey.AsInt()), weapon);
            }

            // The given snapshot is kept as Data unchanged, so it has to follow the layout Create
            // writes.
            return new MatchedPlayerDropTeamMember(data, character, weapons);
        }

        private MatchedPlayerDropTeamMember(BundleSnapshot data, MatchedPlayerDropTeamCharacter character, IReadOnlyDictionary<SlotNumber, MatchedPlayerDropTeamWeapon> weapons)
        {
            Data = data;
            Character = character;
            Weapons = weapons;
        }
    }
}
