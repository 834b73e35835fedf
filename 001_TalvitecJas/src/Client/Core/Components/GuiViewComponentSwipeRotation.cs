/*
 * Turns drag deltas from a swipe button into a scaled Vector2 that is written to the model on each
 * drag event.
 */
using Talvitec.Jas.Client.Core.GUI;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentSwipeRotation : GuiViewComponentBase<ModelComponentVector2>
    {
        [SerializeField] private float sensitivity = 1;
        [SerializeField] private SwipeButton button;

        protected override void CustomInit()
        {
            base.CustomInit();
            button.onDrag += HandleDrag;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            button.onDrag -= HandleDrag;
        }

        private void HandleDrag(Vector2 delta)
        {
            // Example: delta (10, -4) with sensitivity 0.5 writes (5, -2).
            Model.Value.Value = delta * sensitivity;
        }
    }
}
