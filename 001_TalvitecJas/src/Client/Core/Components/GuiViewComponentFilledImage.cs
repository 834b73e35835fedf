/*
 * Shows a float model value as the fill amount of a UI Image. The current value is applied at
 * init, then each change is applied until uninit removes the subscription.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentFilledImage : GuiViewComponentBase<ModelComponentFloat>
    {
        [FormerlySerializedAs("_filledImage")] [SerializeField]
        private Image filledImage;

        /// <summary>
        /// When set, the image fills in reverse, so a value of 0.25 shows a fill of 0.75.
        /// </summary>
        [SerializeField]
        private bool backFill;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.OnValueChanged.AddSubscription(HandleChange);
            SetValue(Model.Value.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChange);
        }

        private void HandleChange(object sender, GenericEventArg<float> args)
        { 
            SetValue(args.Value);
        }

        private void SetValue(float value)
        {
            if (backFill)
            {
                // Clamped so values outside 0 to 1 stay in range; for example, a value of 1.3
                // gives 1 - 1.3 = -0.3, which becomes 0.
                filledImage.fillAmount = Mathf.Clamp01(1f - value);
            }
            else
            {
                filledImage.fillAmount = value;
            }
        }
    }
}
