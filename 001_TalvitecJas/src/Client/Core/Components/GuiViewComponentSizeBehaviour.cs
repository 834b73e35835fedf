/*
 * Scales a target transform to follow a float model value, mapped through an animation curve. The
 * current value is applied on init, and each later change arrives through the model's change
 * subscription.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentSizeBehaviour : GuiViewComponentBase<ModelComponentFloat>
    {
        [FormerlySerializedAs("_target")] [SerializeField]
        private Transform target;
        [FormerlySerializedAs("_curve")] [SerializeField]
        private AnimationCurve curve;

        /// <summary>
        /// The curve output becomes a uniform scale: if the curve gives 1.5 for the value,
        /// localScale becomes (1.5, 1.5, 1.5).
        /// </summary>
        private void SetSize(float value)
        {
            target.localScale = curve.Evaluate(value) * Vector3.one;
        }
        
        protected override void CustomInit()
        {
            base.CustomInit();
            // The current value is applied before subscribing, so the size is right even if no
            // change event follows.
            SetSize(Model.Value.Value);
            Model.Value.OnValueChanged.AddSubscription(HandleChange);
        }

        private void HandleChange(object sender, GenericEventArg<float> args)
        {
            SetSize(args.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChange);
        }
    }
}
