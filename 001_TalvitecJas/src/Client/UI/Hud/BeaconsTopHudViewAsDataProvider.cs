/*
 * Copies the animation start time and bool parameter name set on the serialized data field into
 * the view's model during initialisation.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Hud
{
    [System.Serializable]
    public class BeaconsTopHudData : ModelComponentBase
    {
        public float animationStartTime;
        public string boolParameterName;
    }

    public class BeaconsTopHudViewAsDataProvider : GuiViewComponentBase<BeaconsTopHudData>
    {
        [SerializeField] private BeaconsTopHudData data;

        protected override void CustomInit()
        {
            base.CustomInit();
            // The values are copied one by one into the existing Model. The serialized object
            // itself is not swapped in.
            Model.animationStartTime = data.animationStartTime;
            Model.boolParameterName = data.boolParameterName;
        }
    }
}
