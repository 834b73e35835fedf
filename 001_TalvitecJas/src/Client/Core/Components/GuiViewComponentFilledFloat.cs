/*
 * At init, writes a float chosen in the inspector into the model's float value, once.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentFilledFloat : GuiViewComponentBase<ModelComponentFloat>
    {
        [SerializeField]
        private float value;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.Value = value;
        }
    }
}
