/*
 * Base for views driven by an int model value. It applies the current value at init, passes each
 * change to the abstract SetValue, and unsubscribes at uninit.
 */
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewComponentIntBase : GuiViewComponentBase<ModelComponentInt>
    {
        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.OnValueChanged.AddSubscription(HandleChangeValue);
            InnerSetValue(Model.Value.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChangeValue);
        }

        private void InnerSetValue(int value)
        {
            SetValue(value);
        }

        private void HandleChangeValue(object sender, GenericEventArg<int> args)
        {
            InnerSetValue(args.Value);
        }
        
        /// <summary>
        /// Called at init with the current value and again on every change, so subclasses only need
        /// to update what is shown.
        /// </summary>
        protected abstract void SetValue(int value);
    }
}
