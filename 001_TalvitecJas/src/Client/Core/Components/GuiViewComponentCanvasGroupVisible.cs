/*
 * Fades a CanvasGroup toward onValue or offValue at fixed rates instead of switching at once.
 * SetValue is empty. Init registers a coroutine with the factory, and that coroutine reads the
 * model every frame, so change events have no direct effect here. Init can first snap alpha to a
 * default, and Uninit stops the coroutine.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentCanvasGroupVisible : GuiViewComponentBoolBase
    {
        [FormerlySerializedAs("_factory")]
        [SerializeField]
        private ViewFactoryForComponents factory;
        
        [FormerlySerializedAs("_alphaSpeedDownChange")]
        [SerializeField]
        private float alphaSpeedDownChange;
        [FormerlySerializedAs("_alphaSpeedUpChange")]
        [SerializeField]
        private float alphaSpeedUpChange;
        [FormerlySerializedAs("_canvasGroup")]
        [SerializeField]
        private CanvasGroup canvasGroup;
        [FormerlySerializedAs("_immediatelyDefault")]
        [SerializeField]
        private bool immediatelyDefault;
        [FormerlySerializedAs("_default")]
        [SerializeField]
        private float @default;
        [SerializeField]
        private float onValue = 1f;
        [SerializeField]
        private float offValue;

        /// <summary>
        /// Handle to the running coroutine, kept so CustomUninit can stop it.
        /// </summary>
        private ICoroutineProcessor _process;
        
        private IEnumerator Process()
        {
            while (true)
            {
                // Example: with alphaSpeedUpChange 2 at 50 fps, alpha rises 0.04 per frame, so
                // going from 0 to 1 takes 0.5 s. The loop has no exit and runs until CustomUninit
                // stops it.
                var difference = (invert ? !Model.Value.Value : Model.Value.Value)
                    ? alphaSpeedUpChange * Time.deltaTime
                    : -alphaSpeedDownChange * Time.deltaTime;
                // The clamp keeps alpha between offValue and onValue, so the fade stops at either
                // end.
                canvasGroup.alpha = Mathf.Clamp(canvasGroup.alpha + difference, offValue, onValue);
                yield return null;
            }
        }

        /// <summary>
        /// Left empty because Process polls the model value every frame.
        /// </summary>
        protected override void SetValue(bool value)
        {
            
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            // Applied before the coroutine starts, so the fade begins from @default rather than
            // from whatever alpha the group had.
            if(immediatelyDefault)
            {
                canvasGroup.alpha = @default;
            }
            _process = factory.RegisterIEnumerateProcessor(Process());
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            if(_process != null)
            {
                _process.Stop();
                _process = null;
            }
        }
    }
}
