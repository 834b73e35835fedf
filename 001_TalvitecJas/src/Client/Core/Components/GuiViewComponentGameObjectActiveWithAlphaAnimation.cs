/*
 * Activates a GameObject from a bool model value and fades a CanvasGroup's alpha along a turn-on
 * or turn-off curve whenever SetValue runs. Each call stops any fade still running before starting
 * a new one, so only one fade runs at a time, and uninit stops it as well. CustomInit sets only
 * the active state, with no fade.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentGameObjectActiveWithAlphaAnimation : GuiViewComponentBoolBase
    {
        [SerializeField]
        private GameObject selectedGameObject;

        [SerializeField]
        private CanvasGroup group;

        [SerializeField]
        private AnimationCurve turnOnAnimation;
        
        [SerializeField]
        private AnimationCurve turnOffAnimation;

        private ICoroutineProcessor _animation;

        protected override void CustomInit()
        {
            base.CustomInit();
            selectedGameObject.SetActive(Model.Value.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            StopAnimation();
        }

        protected override void SetValue(bool value)
        {
            selectedGameObject.SetActive(value);
            StopAnimation();
            // The handle is kept so StopAnimation can cancel this fade if the value changes again
            // before it ends.
            _animation = ProcessAggregator.RegisterIEnumerateProcessor(AlphaAnimationProcess(value ? turnOnAnimation : turnOffAnimation));
        }

        private IEnumerator AlphaAnimationProcess(AnimationCurve curve)
        {
            var startTime = Time.time;
            group.alpha = curve.Evaluate(0);
            // The curve needs at least one key: the time of its last key is the fade length in
            // seconds.
            var lastFrame = curve.keys[curve.keys.Length - 1];
            var totalTime = lastFrame.time;
            // Samples the curve each frame while the elapsed time is within its length, then sets
            // the last key's value exactly, since the last sampled frame may fall short of it.
            while (Time.time - startTime <= totalTime)
            {
                yield return null;
                group.alpha = curve.Evaluate(Time.time - startTime);
            }
            group.alpha = lastFrame.value;
            // Clears the handle, so a later SetValue or uninit does not unregister a process that
            // has already finished.
            StopAnimation();
        }

        private void StopAnimation()
        {
            if (_animation == null)
            {
                return;
            }
            ProcessAggregator.UnregisterIEnumerateProcessor(_animation);
            _animation = null;
        }
    }
}
