/*
 * Copies the model's Vector2 into a target's anchored position once at init and then on every
 * frame through a looping routine on the process aggregator. Polling picks up model changes
 * without any subscription.
 */
using System.Collections;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentMinimapPointerDirection : GuiViewComponentBase<ModelComponentVector2>
    {
        [SerializeField]
        private RectTransform boundRect;
        [SerializeField]
        private RectTransform target;

        protected override void CustomInit()
        {
            base.CustomInit();
            SetPosition(Model.Value.Value);
            ProcessAggregator.RegisterIEnumerateProcessor(UpdateProcess());
        }

        private IEnumerator UpdateProcess()
        {
            // Runs until the aggregator stops driving it; each pass writes the current value and
            // then waits one frame.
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
