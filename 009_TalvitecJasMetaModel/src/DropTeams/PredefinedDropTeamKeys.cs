/*
 * Bundle keys naming the fields of a predefined drop team entry: level and battle bounds, bot
 * settings, the matchmaking key, members with their slot, character and weapons, and custom data.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public static class PredefinedDropTeamKeys
    {
        public static readonly BundleKey DropTeamAvailableFromFactionLevel = "FromLevel";
        public static readonly BundleKey DropTeamAvailableToFactionLevel = "ToLevel";

        public static readonly BundleKey DropTeamAvailableFromBattle = "FromBattle";
        public static readonly BundleKey DropTeamAvailableToBattle = "ToBattle";

        public static readonly BundleKey DropTeamBotBehaviour = "BotBehaviour";
        public static readonly BundleKey DropTeamBotHealthModifier = "HP_M";
        public static readonly BundleKey DropTeamBotDamageModifier = "DMG_M";

        public static readonly BundleKey DropTeamUseInMatchMaking = "MM";

        /// <summary>
        /// These member keys differ from the short "c" and "w" keys that
        /// MatchedPlayerDropTeamMember writes into its own Data.
        /// </summary>
        public static readonly BundleKey Members = "Members";
        public static readonly BundleKey MemberSlotNumber = "Slot";
        public static readonly BundleKey MemberCharacter = "Character";
        public static readonly BundleKey MemberWeapons = "Weapons";

        public static readonly BundleKey DropTeamCustomData = "CustomData";
    }
}
