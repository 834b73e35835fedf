/*
 * Finds which element of a scroll list lies under a check point and records it in the model. Every
 * updatePeriod seconds a coroutine tests the active RectTransforms in variants against the
 * viewport's position plus checkOffset and stores the first one that contains it as the model's
 * target. Variants are tested in array order, so on overlap the earlier one wins. If no variant
 * contains the point, the model keeps its previous target. The coroutine is stopped at uninit.
 */
using System.Collections;
using System.Linq;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentScrollCurrentElementChecker : GuiViewComponentBase<ModelComponentTransform>
    {
        [SerializeField] private ScrollRect scroll;
        [SerializeField] private RectTransform[] variants;
        [SerializeField] private Vector2 checkOffset;
        [SerializeField] private float updatePeriod;

        private ICoroutineProcessor _updateProcess;
        private CoroutineSystemWaitForSeconds _wait;

        protected override void CustomInit()
        {
            base.CustomInit();
            _updateProcess = ProcessAggregator.RegisterIEnumerateProcessor(UpdateCurrentElement());
            // One wait object is shared by all iterations of the loop.
            _wait = new CoroutineSystemWaitForSeconds(updatePeriod);
        }

        private IEnumerator UpdateCurrentElement()
        {
            while (true)
            {
                // Assigns only when the element differs, so an unchanged element is not written
                // again every tick.
                if (TryGetCurrentTarget(out var target) &&
                    Model.Target.Value != target)
                {
                    Model.Target.Value = target;
                }
                
                yield return _wait;
            }
        }

        private bool TryGetCurrentTarget(out Transform currentTarget)
        {
            // World-space check point; checkOffset is added in world units.
            var scrollViewportPoint = scroll.viewport.position + (Vector3)checkOffset;

            foreach (var variant in variants)
            {
                // Only the object's own active flag is checked, not whether its parents are
                // active.
                if (variant.gameObject.activeSelf == false)
                    continue;

                // Converts the point into the variant's local space, where its rect is expressed.
                var valueRectPoint = variant.InverseTransformPoint(scrollViewportPoint);
                if(variant.rect.Contains(valueRectPoint))
                {
                    currentTarget = variant;
                    return true;
                }
            }

            currentTarget = null;
            return false;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _updateProcess.Stop();
        }
    }
}
