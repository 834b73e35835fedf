/*
 * Enables or disables a Toggle's interactable state from a bool model value, and applies the
 * current value on init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentToggleInteractable : GuiViewComponentBoolBase
    {
        [SerializeField] private Toggle _toggle;

        protected override void CustomInit()
        {
            base.CustomInit();
            SetValue(Model.Value.Value);
        }

        protected override void SetValue(bool value)
        {
            _toggle.interactable = value;
        }
    }
}
