/*
 * Moves a minimap RectTransform to the model's position once at init and then on every frame
 * through a looping routine on the process aggregator, instead of through change events. Setting
 * updatePosition to false turns every write into a no-op.
 */
using System.Collections;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentMinimap : GuiViewComponentBase<ModelComponentMinimap>
    {
        [SerializeField]
        private bool updatePosition = true;
        [SerializeField]
        private RectTransform minimap;

        protected override void CustomInit()
        {
            base.CustomInit();
            SetPosition(Model.Position.Value);
            ProcessAggregator.RegisterIEnumerateProcessor(UpdateProcess());
        }

        private IEnumerator UpdateProcess()
        {
            // The loop has no exit condition, so it keeps writing for as long as the aggregator
            // drives it; yield return null waits one frame between writes.
            while (true)
            {
                SetPosition(Model.Position.Value);
                yield return null;
            }
        }

        private void SetPosition(Vector2 position)
        {
            if (updatePosition)
            {
                minimap.anchoredPosition = position;
            }
        }
    }
}
