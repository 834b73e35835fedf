/*
 * Writes the model's Vector3 to a RectTransform as an anchored, local or world position, chosen by
 * two serialized flags. The position is applied once at init and again on every change.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentPosition3 : GuiViewComponentBase<ModelComponentVector3>
    {
        [SerializeField]
        private bool isAnchoredPosition;
        [SerializeField]
        private bool localPosition;
        [SerializeField]
        private RectTransform target;

        protected override void CustomInit()
        {
            base.CustomInit();
            SetPosition(Model.Value.Value);
            Model.Value.OnValueChanged.AddSubscription(HandleChangePosition);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChangePosition);
        }

        private void HandleChangePosition(object sender, GenericEventArg<Vector3> args)
        {
            SetPosition(args.Value);
        }

        private void SetPosition(Vector3 position)
        {
            // The anchored position is applied first; when it is used, the local or world
            // assignment below is skipped.
            if (isAnchoredPosition)
            {
                target.anchoredPosition3D = position;

                return;
            }
            
            // Reached only when isAnchoredPosition is false; for example localPosition true with
            // value (10,0,0) moves the target relative to its parent and leaves the world
            // assignment unused.
            if (localPosition)
            {
                target.localPosition = position;
                
                return;
            }

            // World position is the fallback, used only when both flags are false.
            target.position = position;
        }
    }
}
