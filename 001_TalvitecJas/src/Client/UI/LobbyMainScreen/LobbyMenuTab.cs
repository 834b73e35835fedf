/*
 * Identifies one lobby menu tab by a string name plus its localization key, with one static
 * instance for each known tab. Equality, hashing and the == and != operators all compare Name
 * only, so two separately constructed tabs with the same name are equal.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public sealed class LobbyMenuTab
    {
        public const string MainScreenId = "mainScreen";
        public const string HangarId = "hangar";
        public const string ArmoryId = "armory";
        public const string StoreId = "storeId";
        public const string ShopsHubId = "shopsHub";
        public const string AccountProgressionId = "accountProgression";
        public const string SettingsId = "settings";
        
        public static readonly LobbyMenuTab MainScreen = new LobbyMenuTab(MainScreenId, "lobby_menu_control_main_screen");
        public static readonly LobbyMenuTab Hangar = new LobbyMenuTab(HangarId, "lobby_menu_control_main_hangar");
        public static readonly LobbyMenuTab Armory = new LobbyMenuTab(ArmoryId, "lobby_menu_control_main_armory");
        public static readonly LobbyMenuTab Store = new LobbyMenuTab(StoreId, "lobby_menu_control_main_store");
        public static readonly LobbyMenuTab ShopsHub = new LobbyMenuTab(ShopsHubId, "lobby_menu_control_shops_hub");
        public static readonly LobbyMenuTab AccountProgression = new LobbyMenuTab(AccountProgressionId, "lobby_menu_control_account_progression");
        public static readonly LobbyMenuTab Settings = new LobbyMenuTab(SettingsId, "lobby_menu_control_settings");
        /// <summary>
        /// Quests has an empty localization key.
        /// </summary>
        public static readonly LobbyMenuTab Quests = new LobbyMenuTab("quests", string.Empty);
        
        public readonly string LocalizationKey;
        public readonly string Name;

        
        public LobbyMenuTab(string name, string localizationKey)
        {
            Name = name;
            LocalizationKey = localizationKey;
        }
        
        public override string ToString()
        {
            return Name;
        }

        public bool Equals(LobbyMenuTab other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The localization key is ignored, so tabs with the same name but different keys count
            // as equal.
            return Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            // Objects that are not LobbyMenuTab, including null, are never equal.
            return ReferenceEquals(this, obj) || obj is LobbyMenuTab other && Equals(other);
        }

        /// <summary>
        /// Hashes Name to stay consistent with Equals; a tab with a null Name throws here.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable once NonReadonlyMemberInGetHashCode
            return Name.GetHashCode();
        }

        public static bool operator ==(LobbyMenuTab left, LobbyMenuTab right)
        {
            // The static object.Equals makes two nulls equal and one null unequal, then uses the
            // overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(LobbyMenuTab left, LobbyMenuTab right)
        {
            return !Equals(left, right);
        }
    }
}
