/*
 * Declares read-only view data for characters, weapons, abilities and status effects, mostly
 * sprites and localization keys, plus the string names of description parameters.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public interface IViewCharacterDescription
    {
        Sprite CharacterIcon { get; }
        Sprite BestPlayerIcon { get; }
        GameplayType GameplayType { get; }
        string DescriptionLocalizationKey { get; }
    }

    /// <summary>
    /// Weapon view data adds the weapon's class to its icon and description key.
    /// </summary>
    public interface IWeaponViewDescription
    {
        Sprite WeaponIcon { get; }
        WeaponClass Class { get; }
        string DescriptionLocalizationKey { get; }
    }

    /// <summary>
    /// Ability text is held as localization keys: the active ability's name and its short and long
    /// effect descriptions, and the passive ability's name and description.
    /// </summary>
    public interface IViewAbilityDescription
    {
        Sprite Icon { get; }
        string KeyActiveAbilityName { get; }
        string KeyActiveAbilityEffectShortDescription { get; }
        string KeyActiveAbilityEffectLongDescription { get; }
        string KeyPassiveAbilityName { get; }
        string KeyPassiveAbilityDescription { get; }
    }

    public interface IViewStatusEffectDescription
    {
        Sprite Icon { get; }
    }

    public static class ViewDescriptionsConstants
    {
        /// <summary>
        /// String names of view-description parameters; changing a value changes the key that every
        /// caller using the constant sends.
        /// </summary>
        public static class Parameters
        {
            public const string ParamShortDescription = "shortDescription";
            public const string ParamLongDescription = "longDescription";
            public const string ParamName = "name";
            public const string ParamImage = "image";
            public const string ParamImageColor = "imageColor";
            public const string ParamColor = "color";
            
            /// <summary>
            /// Both of these follow the same pattern: a fixed string names one parameter.
            /// </summary>
            public const string ParamCustomCountLocalization = "countCustomLocalizationKey";
            public const string Rarity = "rarity";
        }
    }
}
