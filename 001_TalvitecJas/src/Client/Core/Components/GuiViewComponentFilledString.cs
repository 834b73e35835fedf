/*
 * At init, writes a string chosen in the inspector into the model's text value, once.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentFilledString : GuiViewComponentBase<ModelComponentText>
    {
        [SerializeField]
        private string value;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Text.Value = value;
        }
    }
}
