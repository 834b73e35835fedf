/*
 * At init, writes a color chosen in the inspector into the model's color value, once.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentFilledColor : GuiViewComponentBase<ModelComponentColor>
    {
        [SerializeField]
        private Color value;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.Value = value;
        }
    }
}
