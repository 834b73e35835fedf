/*
 * Binds a color model value to a view. Init subscribes to changes and applies the current color at
 * once, and Uninit unsubscribes. Subclasses only implement ChangeColor.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewComponentColorBase : GuiViewComponentBase<ModelComponentColor>
    {
        protected abstract void ChangeColor(Color color);
        
        private void HandleColorChanged(object sender, GenericEventArg<Color> args)
        {
            // Reads the model rather than args.Value, so the applied color is whatever the model
            // holds when the event runs.
            ChangeColor(Model.Value.Value);
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.OnValueChanged.AddSubscription(HandleColorChanged);
            ChangeColor(Model.Value.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleColorChanged);
        }
    }
}
