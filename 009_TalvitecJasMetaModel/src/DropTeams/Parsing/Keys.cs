/*
 * Holds the blueprint ids and bundle keys used both to read the raw drop-team config and to write
 * its intermediate form.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams.Parsing
{
    internal static class Keys
    {
        /// <summary>
        /// Built from the faction's string form plus "_dropteam", and used for both the raw lookup
        /// and the intermediate blueprint.
        /// </summary>
        internal static BlueprintId Id(Faction faction) => BlueprintId.ValueOf($"{faction}_dropteam");

        internal static class Raw
        {
            /// <summary>
            /// The slot number is 1-based, matching the range the parser loops over.
            /// </summary>
            internal static BundleKey PredefinedCharacterWeaponId(int weaponSlotNumber) => $"Weapon{weaponSlotNumber}";
            internal static readonly BundleKey PredefinedCharacterId = "character";
        }

        internal static class Intermediate
        {
            internal static readonly BundleKey SlotsList = "slots";

            internal static class DropTeamSlot
            {
                /// <summary>
                /// This has the same text as the raw character key, but here the value is a nested
                /// bundle, not a string id.
                /// </summary>
                internal static readonly BundleKey PredefinedCharacter = "character";

                internal static class Character
                {
                    internal static readonly BundleKey CharacterId = "id";
                    internal static readonly BundleKey WeaponSlotsList = "weapon_slots";
                }
            }
        }
    }
}
