/*
 * Component holding a weapon's view data set in the inspector: icon, class, description
 * localization key, one specialization and one perk description.
 */
using UnityEngine;

using UnityEngine.UI;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase {
    public class WeaponViewDescription : MonoBehaviour, IWeaponViewDescription, ISpecializationDescriptions, IPerkDescriptions {
        [SerializeField]
        private Sprite weaponIcon;
        [SerializeField]
        private SpecializationDescription weaponSpecialization;
        [SerializeField]
        private PerkDescription weaponPerk;

        /// <summary>
        /// field: applies SerializeField to each auto-property's backing field, so the inspector
        /// can set values that the private setters hide.
        /// </summary>
        [field: SerializeField]
        public WeaponClass Class { get; private set; }
        [field: SerializeField]
        public string DescriptionLocalizationKey { get; private set; }

        public Sprite WeaponIcon {
            get {
                return weaponIcon;
            }
        }

        /// <summary>
        /// Each read builds a new one-element array, so the GetBranch extension can find only this
        /// single entry, and edits to the returned array are lost.
        /// </summary>
        public SpecializationDescription[] SpecializationDescriptions {
            get {
                return new[] { weaponSpecialization };
            }
        }

        public PerkDescription[] PerkDescriptions {
            get {
                return new[] { weaponPerk };
            }
        }

        public SpecializationDescription SpecializationDescription {
            get {
                return weaponSpecialization;
            }
        }
    }
}
