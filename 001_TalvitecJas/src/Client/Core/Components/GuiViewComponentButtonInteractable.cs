/*
 * Turns the Button's interactable flag on or off from the boolean model value, after the base
 * class applies any inversion.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentButtonInteractable : GuiViewComponentBoolBase
    {
        [SerializeField]
        private Button _button;

        protected override void SetValue(bool value)
        {
            _button.interactable = value;
        }
    } 
}
