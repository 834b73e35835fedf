/*
 * Turns a Vector3 model value into Euler angles on a target Transform, in local or world space
 * depending on the local flag. CustomInit applies the current value once by calling the handler
 * directly. It then subscribes, so each later change is applied the same way until CustomUninit
 * removes the subscription.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentEulerAngles : GuiViewComponentBase<ModelComponentVector3>
    {
        [SerializeField]
        private Transform target;

        [SerializeField]
        private bool local;

        protected override void CustomInit()
        {
            base.CustomInit();
            HandleChangeValue(null, new GenericEventArg<Vector3>(Model.Value.Value));

            Model.Value.OnValueChanged.AddSubscription(HandleChangeValue);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChangeValue);
        }

        private void HandleChangeValue(object sender, GenericEventArg<Vector3> args)
        {
            if (local)
            {
                target.localEulerAngles = args.Value;
            }
            else
            {
                target.eulerAngles = args.Value;
            }
        }
    }
}
