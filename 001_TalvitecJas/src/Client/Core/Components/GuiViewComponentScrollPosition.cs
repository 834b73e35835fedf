/*
 * Copies the model's Vector2 into the ScrollRect's normalizedPosition each time the value notifies
 * a change. Nothing is applied at init.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentScrollPosition : GuiViewComponentBase<ModelComponentVector2AlwaysNotifiable>
    {
        [SerializeField] private ScrollRect scroll;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.OnValueChanged.AddSubscription(HandlePositionUpdate);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandlePositionUpdate);
        }

        private void HandlePositionUpdate(object sender, GenericEventArg<Vector2> args)
        {
            // Each axis runs 0 to 1, with (0, 0) at the bottom left.
            scroll.normalizedPosition = args.Value;
        }
    }
}
