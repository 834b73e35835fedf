/*
 * Component that supplies an ability's icon and several localization keys: the active ability
 * name, its short and long effect descriptions, and the passive ability name and description. Each
 * is exposed as a read-only property for IViewAbilityDescription. The strings are localization
 * keys, not display text, and all values come from the Inspector.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class ViewAbilityDescription : MonoBehaviour, IViewAbilityDescription
    {
        [SerializeField]
        private Sprite sprite;

        [SerializeField]
        private string keyActiveAbilityName;

        [SerializeField]
        private string keyPassiveAbilityName;

        [SerializeField]
        private string keyActiveAbilityEffectShortDescription;

        [SerializeField]
        private string keyActiveAbilityEffectLongDescription;

        [field: SerializeField]
        public string KeyPassiveAbilityDescription { get; private set; }
        
        public Sprite Icon => sprite;
        public string KeyActiveAbilityName => keyActiveAbilityName;

        public string KeyActiveAbilityEffectShortDescription => keyActiveAbilityEffectShortDescription;

        public string KeyActiveAbilityEffectLongDescription => keyActiveAbilityEffectLongDescription;
        
        public string KeyPassiveAbilityName => keyPassiveAbilityName;
    }
}
