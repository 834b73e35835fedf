/*
 * Base class for views that display the model's single float. Subclasses implement SetValue, which
 * is called once at init with the current value and again on each change notification until uninit
 * unsubscribes.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewComponentSetFloatBase : GuiViewComponentBase<ModelComponentFloat>
    {
        protected abstract void SetValue(float value);

        private void HandleChangeValue(object sender, GenericEventArg<float> args)
        {
            SetValue(args.Value);
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.OnValueChanged.AddSubscription(HandleChangeValue);
            // Pushes the current value once so the view is correct before the first change event
            // arrives.
            SetValue(Model.Value.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChangeValue);
        }
    }
}
