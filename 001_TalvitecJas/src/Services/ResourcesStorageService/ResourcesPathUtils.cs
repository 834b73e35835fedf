/*
 * Builds the string keys used to look up assets, each from a fixed folder prefix and an id. Most
 * ids go through HandleId, which lower-cases them so that any casing maps to the same key. The
 * bot-preset, status-effect, gameplay-type and faction keys keep the id as given.
 */
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;

namespace Services.ResourcesStorageService
{
    public static class ResourcesPathUtils
    {
        public const string AvailableSlot = "available_slot";
        public const string NotAvailableSlot = "not_available_slot";
        public const string FactionsViewDescriptionPath = "faction/factions_view_description";
        public const string CharacterParametersViewDescriptionPath = "CharactersViewDescription/ParamsDescription";

        public static string MakeMetaSlots(string slotType)
        {
            // The whole string is lower-cased, prefix included, so "Available" gives
            // "hangar/available".
            return HandleId($"hangar/{slotType}");
        }
        
        public static string MakeCharacterPath(string characterId)
        {
            return $"Characters/{HandleId(characterId)}";
        }
        
        public static string MakeMetaCharacterPath(string characterId)
        {
            return $"Characters/Meta/{HandleId(characterId)}";
        }

        public static string MakeCharacterViewDescriptionPath(ClientEntity entity)
        {
            // The id comes from the entity's asset name.
            return $"CharactersViewDescription/{HandleId(entity.asset.Name)}";
        }
        
        public static string MakeCharacterViewDescriptionPath(string characterId)
        {
            return $"CharactersViewDescription/{HandleId(characterId)}";
        }
        
        public static string MakeWeaponViewDescriptionPath(string weaponDescriptionId)
        {
            return $"weapon_view_description/{HandleId(weaponDescriptionId)}";
        }

        public static string MakeBotPresetsPath(string presetId)
        {
            // "Bot" is prefixed with no separator and no lower-casing, so preset "3" gives
            // "BotPresets/Bot3".
            return $"BotPresets/Bot{presetId}";
        }
        
        public static string MakeWeaponsPath(string weaponId)
        {
            return $"Weapons/{HandleId(weaponId)}";
        }

        public static string MakeStatusEffectPath(string effectId)
        {
            return $"UI/StatusEffects/{effectId}";
        }

        public static string MakeGameplayTypePath(GameplayType gameplayType)
        {
            // The enum's name is used through ToString, keeping its original casing.
            return $"Game/GameplayTypes/{gameplayType}";
        }

        public static string MakeFactionPath(string fraction)
        {
            return $"Game/Factions/{fraction}";
        }
        
        public static string MakeStatDescriptions()
        {
            return $"Game/StatDescriptions";
        }
        
        public static string MakeAttentionMarkerCollectionPath()
        {
            // Unlike the other keys, this one includes a file extension.
            return "attentionMarkers/AttentionMarkerResolversCollection.asset";
        }
        
        private static string HandleId(string id)
        {
            // Invariant lower-casing gives the same result in every culture; a null id throws.
            return id.ToLowerInvariant();
        }  
    }
    
    
}
