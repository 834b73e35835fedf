/*
 * Fades a CanvasGroup along an AnimationCurve, timed from Init and staggered by sibling index.
 * Init records the time, sets alpha to the curve's value at 0 and registers a coroutine with the
 * process aggregator. The coroutine evaluates the curve each frame and ends once the elapsed time
 * passes the curve's last key. Uninit does nothing.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Aggregators;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentCanvasGroupAlphaLifetime : MonoBehaviour, IGuiViewAnimationComponent
    {
        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private AnimationCurve lifeTimeAlphaBehaviour;

        [SerializeField]
        private float delayForSibling;

        private float _initTime;
        private float _startTime;

        /// <summary>
        /// Example: with delayForSibling 0.1 and sibling index 3, the curve starts 0.3 s after
        /// Init; until then alpha stays at the curve's value at 0.
        /// </summary>
        private float StartTime => _initTime + transform.GetSiblingIndex() * delayForSibling;

        public void Init(IProcessAggregator processAggregator)
        {
            _initTime = Time.time;
            canvasGroup.alpha = lifeTimeAlphaBehaviour.Evaluate(0f);
            processAggregator.RegisterIEnumerateProcessor(Animation());
        }

        public void Uninit()
        {
        }

        private IEnumerator Animation()
        {
            var lastKeyFrame = lifeTimeAlphaBehaviour.keys[lifeTimeAlphaBehaviour.keys.Length - 1];
            while (true)
            {
                var currentTime = Time.time - StartTime;
                if (currentTime >= 0)
                {
                    canvasGroup.alpha = lifeTimeAlphaBehaviour.Evaluate(currentTime);
                }

                // The comparison is strict, so the frame at the last key's time is still evaluated
                // before the coroutine ends.
                if (currentTime > lastKeyFrame.time)
                {
                    yield break;
                }

                yield return null;
            }
        }
    }
}
