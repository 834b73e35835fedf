/*
 * Binds a boolean model value to a view. On init it subscribes to the model's change event and
 * applies the current value at once, so the view is correct before any change arrives. Both the
 * initial value and each later change go through InnerSetValue, which flips the value when invert
 * is set and then calls the subclass's SetValue. Uninit removes the subscription.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewComponentBoolBase : GuiViewComponentBase<ModelComponentBool>
    {
        [FormerlySerializedAs("_invert")] [SerializeField]
        protected bool invert;

        protected abstract void SetValue(bool value);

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

        private void InnerSetValue(bool value)
        {
            if(invert)
            {
                value = !value;
            }
            SetValue(value);
        }

        private void HandleChangeValue(object sender, GenericEventArg<bool> args)
        {
            InnerSetValue(args.Value);
        }

        /// <summary>
        /// Only stores the flag and does not reapply the current value, so the new inversion shows
        /// on the next model change.
        /// </summary>
        public void SetInvert(bool isInvert)
        {
            invert = isInvert;
        }
    }
}
