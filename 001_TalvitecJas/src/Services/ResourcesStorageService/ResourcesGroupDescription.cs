/*
 * Holds the Addressables label references for the character, drop-team and weapon groups, plus
 * matching label strings. Load reads the single asset stored at a fixed Resources path.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Services.ResourcesStorageService
{
    public class ResourcesGroupDescription : ScriptableObject
    {
        public AssetLabelReference characters;
        public AssetLabelReference dropTeams;
        public AssetLabelReference weapons;

        public const string LabelCharacters = "characters";
        public const string LabelDropTeams = "dropTeam";
        public const string LabelWeapons = "weapons";
        
        
        public static ResourcesGroupDescription Load()
        {
            // Resources.Load returns null when no asset of this type exists at the path.
            return Resources.Load<ResourcesGroupDescription>("ResourceSystem/ResourcesGroupDescription");
        }
    }
}
