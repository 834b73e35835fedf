/*
 * Shows a float model value as CanvasGroup alpha, mapped through an AnimationCurve, with a sine
 * flicker for a time after each change. Init zeroes alpha and subscribes to changes. Each change
 * resets the flicker timer and, if no coroutine is running, starts FlickeringProcess through the
 * factory. The coroutine first flickers until the timer runs out, then eases toward the curve
 * value until it is close, and then clears _processor itself. _stopProcess marks the second phase.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentCanvasPowerFlickering : GuiViewComponentBase<ModelComponentFloat>
    {
        [FormerlySerializedAs("_factory")]
        [SerializeField]
        private ViewFactoryForComponents factory;
        
        [FormerlySerializedAs("_canvasGroup")]
        [SerializeField]
        private CanvasGroup canvasGroup;

        [FormerlySerializedAs("_flickeringTimer")]
        [SerializeField]
        private float flickeringTimer = 3f;
        
        [FormerlySerializedAs("_lerpSpeed")]
        [SerializeField]
        private float lerpSpeed = 3f;

        [FormerlySerializedAs("_flickerAmplitude")]
        [SerializeField]
        private float flickerAmplitude = 0.1f;
        
        [FormerlySerializedAs("_flickerSpeed")]
        [SerializeField]
        private float flickerSpeed = 5f;
        
        [FormerlySerializedAs("_alphaBehaviour")]
        [SerializeField]
        private AnimationCurve alphaBehaviour;
        
        /// <summary>
        /// Seconds of flicker left. Every model change resets it to flickeringTimer, and the
        /// coroutine counts it down.
        /// </summary>
        private float _currentFlickerTimer;
        private ICoroutineProcessor _processor;
        /// <summary>
        /// True from the end of the flicker phase until the coroutine finishes settling.
        /// </summary>
        private bool _stopProcess;

        protected override void CustomInit()
        {
            base.CustomInit();
            _stopProcess = false;
            canvasGroup.alpha = 0f;
            _currentFlickerTimer = 0;
            Model.Value.OnValueChanged.AddSubscription(HandleChangePower);
        }

        private void HandleChangePower(object sender, GenericEventArg<float> args)
        {
            _currentFlickerTimer = flickeringTimer;
            // A coroutine in its settling phase never goes back to flickering, so it is stopped
            // and a new one is started below. During the flicker phase, resetting the timer is
            // enough to extend the flicker.
            if(_stopProcess)
            {
                TryStopFlickerProcess();
            }
            if (_processor == null)
            {
                _processor = factory.RegisterIEnumerateProcessor(FlickeringProcess());
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            TryStopFlickerProcess();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChangePower);
            // Alpha is zeroed after the coroutine is stopped, so no later frame can raise it
            // again.
            canvasGroup.alpha = 0;
        }

        private void TryStopFlickerProcess()
        {
            if(_processor != null)
            {
                _processor.Stop();
                _processor = null;
            }
        }

        private IEnumerator FlickeringProcess()
        {
            while (_currentFlickerTimer > 0)
            {
                var deltaTime = Time.deltaTime;
                _currentFlickerTimer -= deltaTime;
                // The curve maps the model value to a target alpha. When that target is
                // effectively zero, no flicker is added, so a hidden group stays hidden.
                var val = alphaBehaviour.Evaluate(Model.Value.Value);
                if (val > 0.001f)
                {
                    // Example: with flickerSpeed 5 and flickerAmplitude 0.1, the offset swings by
                    // ±0.1 with a period of 2π/5 ≈ 1.26 s.
                    var flicker = Mathf.Sin(Time.time * flickerSpeed) * flickerAmplitude;
                    val += flicker;
                }
                // Example: at 60 fps with lerpSpeed 3, each frame covers about 5% of the remaining
                // gap to the target.
                canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, val, deltaTime * lerpSpeed);
                yield return null;
            }
            _stopProcess = true;
            
            while (true)
            {
                var val = alphaBehaviour.Evaluate(Model.Value.Value);
                canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, val, Time.deltaTime * lerpSpeed);
                // Clamp01 counts only alpha that is above the target. If alpha is at or below the
                // target, the result is 0 and the loop ends on this frame.
                if (Mathf.Clamp01(canvasGroup.alpha- val) < 0.001f)
                {
                    break;
                }
                yield return null;
            }
            _stopProcess = false;
            // Clearing the handle lets the next model change start a fresh coroutine.
            _processor = null;
        }
    }
}
