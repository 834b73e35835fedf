/*
 * Stretches a RectTransform across its parent between the model's Min and Max, which are used as
 * normalized horizontal anchors. The anchors are applied once at init and again whenever either
 * bound changes.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentMinMax : GuiViewComponentBase<ModelComponentMinMax>
    {
        [SerializeField]
        private RectTransform target;

        protected override void CustomInit()
        {
            base.CustomInit();
            // A null args is fine here because UpdateSize reads both bounds from the model rather
            // than from the event.
            UpdateSize(this, null);
            Model.Min.OnValueChanged.AddSubscription(UpdateSize);
            Model.Max.OnValueChanged.AddSubscription(UpdateSize);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Min.OnValueChanged.RemoveSubscription(UpdateSize);
            Model.Max.OnValueChanged.RemoveSubscription(UpdateSize);
        }

        private void UpdateSize(object sender, GenericEventArg<float> args)
        {
            // Only the x anchors change and y keeps its value; for example Min 0.2 and Max 0.7
            // span 20% to 70% of the parent's width.
            target.anchorMin = new Vector2(Model.Min.Value, target.anchorMin.y);
            target.anchorMax = new Vector2(Model.Max.Value, target.anchorMax.y);
        }
    }
}
