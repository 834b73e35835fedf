/*
 * Base for views that show a text model value. Subclasses only provide SetText, which is called
 * with the current value on init and again after each change.
 */
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewComponentTextBase : GuiViewComponentBase<ModelComponentText>
    {
        protected abstract void SetText(string text);

        private void HandleTextChanged(object sender, GenericEventArg<string> args)
        {
            // Reads the model's current value instead of the event argument.
            SetText(Model.Text.Value);
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Text.OnValueChanged.AddSubscription(HandleTextChanged);
            // Pushes the current text once after subscribing, so the label is filled even before
            // any change.
            SetText(Model.Text.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Text.OnValueChanged.RemoveSubscription(HandleTextChanged);
        }
    }
}
