/*
 * Applies the model's Vector2 as a RectTransform's width and height. It sets the size once on init
 * and then again every frame through a coroutine registered with the process aggregator.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentAnchoredSize : GuiViewComponentBase<ModelComponentVector2>
    {
        [SerializeField] private RectTransform target;

        protected override void CustomInit()
        {
            base.CustomInit();
            SetSize(Model.Value.Value);
            ProcessAggregator.RegisterIEnumerateProcessor(UpdateProcess());
        }

        private System.Collections.IEnumerator UpdateProcess()
        {
            while (true)
            {
                SetSize(Model.Value.Value);
                yield return null;
            }
        }

        private void SetSize(Vector2 size)
        {
            // Each call sets the size along one axis relative to the current anchors, so x becomes
            // the width and y the height.
            target.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
            target.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        }
    }
}
