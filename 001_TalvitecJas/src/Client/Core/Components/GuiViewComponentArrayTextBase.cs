/*
 * Abstract view that renders the model's string array. It renders the current array on init and
 * again on every change, and leaves the formatting to the SetText override.
 */
using Talvitec.Jas.Client.Core.Components.Models;
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewComponentArrayTextBase : GuiViewComponentBase<ModelComponentTextArgs>
    {
        protected abstract void SetText(string[] args);

        private void HandleTextChanged(object sender, GenericEventArg<string[]> args)
        {
            SetText(args.Value);
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Args.OnValueChanged.AddSubscription(HandleTextChanged);
            // Renders once right away, because the subscription above covers only later changes.
            SetText(Model.Args.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Args.OnValueChanged.RemoveSubscription(HandleTextChanged);
        }
    }
}
