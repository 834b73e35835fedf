/*
 * Designer-made asset holding two specialization icons and a list of perk entries. Each perk entry
 * carries a branch number, a localization key for its name, and separate icons for its unlocked
 * and locked states. Every property has a private setter and is filled only through Unity
 * serialization, so values come from an asset created from the JAS menu.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    [CreateAssetMenu(fileName = "FactionDescription", menuName = "JAS/Descriptions/Faction", order = 0)]
    public class FaсtionDescription : ScriptableObject, IPerkDescriptions
    {
        [field: SerializeField]
        public Sprite FirstSpecializationIcon { get; private set; }

        [field: SerializeField]
        public Sprite SecondSpecializationIcon { get; private set; }

        [field: SerializeField]
        public PerkDescription[] PerkDescriptions { get; private set; }
    }

    [System.Serializable]
    public struct PerkDescription
    {
        [field: SerializeField]
        public int Branch { get; private set; }

        [field: SerializeField]
        public string NameLocalizationKey { get; private set; }

        [field: SerializeField]
        public Sprite UnlockedIcon { get; private set; }

        [field: SerializeField]
        public Sprite LockedIcon { get; private set; }
    }
}
