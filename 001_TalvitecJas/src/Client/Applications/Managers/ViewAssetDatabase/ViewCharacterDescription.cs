/*
 * Component holding a character's view data: icon, best-player icon, gameplay type, a description
 * localization key and two specialization descriptions.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class ViewCharacterDescription : MonoBehaviour, IViewCharacterDescription, ISpecializationDescriptions
    {
        [SerializeField]
        private Sprite characterIcon;

        [field: SerializeField]
        public Sprite BestPlayerIcon { get; private set; }

        [SerializeField] private GameplayType gameplayType;

        [Space]
        [SerializeField] private SpecializationDescription firstSpecialization;
        [SerializeField] private SpecializationDescription secondSpecialization;

        [field: SerializeField] public string DescriptionLocalizationKey { get; private set; }

        public Sprite CharacterIcon => characterIcon;
        public GameplayType GameplayType => gameplayType;

        /// <summary>
        /// Builds a new two-element array on every read, always with the first specialization
        /// before the second. Replacing an element of the returned array does not change the
        /// serialized fields.
        /// </summary>
        public SpecializationDescription[] SpecializationDescriptions => new[]
        {
            firstSpecialization,
            secondSpecialization
        };

        /// <summary>
        /// Single-specialization view that returns only the first entry.
        /// </summary>
        public SpecializationDescription SpecializationDescription => firstSpecialization;
    }
}
