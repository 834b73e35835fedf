/*
 * Description component that holds text set in the inspector and exposes it read-only through
 * Text.
 */
using UnityEngine;
namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase {
    public class ViewTextComponent : ViewDescriptionComponent{
        [SerializeField]
        private string text;

        public string Text {
            get {
                return text;
            }
        }
    }
}
