/*
 * Keeps a RectTransform's anchoredPosition equal to the model's Vector2. The value is applied on
 * init and then re-read every frame by a coroutine registered with the process aggregator, rather
 * than through a change subscription.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentAnchoredPosition : GuiViewComponentBase<ModelComponentVector2>
    {
        [SerializeField] private RectTransform target;

        protected override void CustomInit()
        {
            base.CustomInit();
            SetPosition(Model.Value.Value);
            ProcessAggregator.RegisterIEnumerateProcessor(UpdateProcess());
        }

        private System.Collections.IEnumerator UpdateProcess()
        {
            while (true)
            {
                SetPosition(Model.Value.Value);
                yield return null;
            }
        }

        private void SetPosition(Vector2 position)
        {
            target.anchoredPosition = position;
        }
    }
}
