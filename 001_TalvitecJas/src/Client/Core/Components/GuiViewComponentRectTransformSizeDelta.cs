/*
 * Sets a RectTransform's sizeDelta from the model's Vector2, optionally raising each axis to a
 * minimum, once at init and on every change. The subclass rescales the size from screen pixels to
 * the units of a full-screen rect before it is applied.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentRectTransformSizeDelta : GuiViewComponentBase<ModelComponentVector2>
    {
        [SerializeField]
        private RectTransform target;
        [SerializeField]
        private Vector2 minSize;
        [SerializeField]
        private bool clampWithMinSize;

        protected override void CustomInit()
        {
            base.CustomInit();
            SetSize(Model.Value.Value);
            Model.Value.OnValueChanged.AddSubscription(HandleChangeValue);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChangeValue);
        }

        private void HandleChangeValue(object sender, GenericEventArg<Vector2> args)
        {
            SetSize(args.Value);
        }

        private void SetSize(Vector2 size)
        {
            if (clampWithMinSize)
            {
                // The float.MaxValue upper limit leaves only the lower bound in effect; for
                // example (50,200) with minSize (100,100) becomes (100,200).
                size = new Vector2(Mathf.Clamp(size.x, minSize.x, float.MaxValue), Mathf.Clamp(size.y, minSize.y, float.MaxValue));
            }
            
            target.sizeDelta = Modify(size);
        }

        /// <summary>
        /// Applied after clamping, so minSize is compared against the unmodified value; the base
        /// returns the size unchanged.
        /// </summary>
        protected virtual Vector2 Modify(Vector2 value)
        {
            return value;
        }
    }

    public class GuiViewComponentRectTransformSizeDeltaWithCanvasSizeModifier : GuiViewComponentRectTransformSizeDelta
    {
        [SerializeField]
        private RectTransform fullScreen;

        protected override Vector2 Modify(Vector2 value)
        {
            var rect = fullScreen.rect;
            // The ratio of rect size to screen pixels converts a pixel size into rect units; for
            // example a 1920-wide rect on a 3840-pixel screen gives 0.5, turning 400 into 200.
            var xModifier = rect.width / Screen.width;
            var yModifier = rect.height / Screen.height;
            value = new Vector2(xModifier * value.x,
                yModifier * value.y);

            return value;
        }
    }
}
