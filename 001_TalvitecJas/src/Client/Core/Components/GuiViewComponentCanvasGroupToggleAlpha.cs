/*
 * Switches a CanvasGroup's alpha between onValue when the model value, after any inversion, is
 * true and offValue when it is false.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentCanvasGroupToggleAlpha : GuiViewComponentBoolBase
    {
        [SerializeField]
        private CanvasGroup group;

        [SerializeField]
        private float onValue;

        [SerializeField]
        private float offValue;

        protected override void CustomInit()
        {
            base.CustomInit();
            var value = Model.Value.Value;
            // Applies the current value again with the same inversion the base init already used,
            // so the result is unchanged.
            SetValue(invert ? !value : value);
        }

        protected override void SetValue(bool value)
        {
            group.alpha = value ? onValue : offValue;
        }
    }
}
