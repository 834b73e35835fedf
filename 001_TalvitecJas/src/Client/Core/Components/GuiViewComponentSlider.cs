/*
 * Sets a UI slider's position to the float that the base class passes to SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentSlider : GuiViewComponentSetFloatBase
    {

        [SerializeField]private Slider slider;

        protected override void SetValue(float value)
        {
            slider.value = value;
        }
    }
}
