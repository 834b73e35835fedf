/*
 * Component that exposes a sprite assigned in the inspector as a read-only status effect icon.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase {
    public class ViewStatusEffectDescription : MonoBehaviour, IViewStatusEffectDescription {
        [SerializeField]
        private Sprite sprite;

        public Sprite Icon {
            get {
                return sprite;
            }
        }
    }
}
