using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    /// <summary>
    /// How one upgrade branch (specialization) of a character or weapon is shown: its icon and the
    /// localization keys of its name and description. Serializable so Unity saves it in assets.
    /// </summary>
    [System.Serializable]
    public struct SpecializationDescription
    {
        public int Branch;
        public Sprite Icon;
        public string NameLocalizationKey;
        public string DescriptionLocalizationKey;
    }
}
