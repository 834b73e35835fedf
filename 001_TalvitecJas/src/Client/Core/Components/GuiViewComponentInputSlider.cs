/*
 * Links a UI Slider to a float slider model along two separate paths. Changes to the model value
 * move the slider without firing its event. When the user moves the slider, the new value is sent
 * out as the model's OnChangeValue event instead of being written into the model value, so whoever
 * handles that event decides whether the value changes.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentInputSlider : GuiViewComponentBase<ModelComponentInputSlider>
    {
        /// <summary>
        /// A single args object is reused for every dispatch, so handlers should read its Value
        /// during the call and not keep the object.
        /// </summary>
        private readonly GameEventSimpleArg<float> _args = new GameEventSimpleArg<float>(0);

        [SerializeField]
        private Slider slider;

        private void HandleChangeValue(object sender, GenericEventArg<float> args)
        {
            SetValue(args.Value);
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.OnValueChanged.AddSubscription(HandleChangeValue);
            SetValue(Model.Value.Value);
            slider.onValueChanged.AddListener(HandleChangeSlider);
        }

        private void HandleChangeSlider(float value)
        {
            _args.Value = value;
            Model.OnChangeValue.Dispatch(this, _args);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChangeValue);
            slider.onValueChanged.RemoveAllListeners();
        }

        private void SetValue(float value)
        {
            // The no-notify setter keeps updates that come from the model from coming back as
            // OnChangeValue.
            slider.SetValueWithoutNotify(value);
        }
    }
}
