/*
 * Spins a RectTransform continuously at a fixed Euler rate while it is initialized. As a plain
 * MonoBehaviour animation component, Init starts a per-frame routine on the supplied process
 * aggregator and Uninit stops it.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentRotation : MonoBehaviour, IGuiViewAnimationComponent
    {
        [SerializeField]
        private RectTransform target;
        [SerializeField]
        private Vector3 rotationForce;

        private ICoroutineProcessor _coroutineProcessor;
        
        public void Init(IProcessAggregator processAggregator)
        {
            // Stopping before registering means a second Init replaces the running rotation
            // instead of adding one that doubles the speed.
            StopAnimation();
            _coroutineProcessor = processAggregator.RegisterIEnumerateProcessor(Animation());
        }

        public void Uninit()
        {
            StopAnimation();
        }
        
        private void StopAnimation()
        {
            if (_coroutineProcessor != null)
            {
                _coroutineProcessor.Stop();
                _coroutineProcessor = null;
            }
        }

        private IEnumerator Animation()
        {
            while (true)
            {
                // rotationForce is in degrees per second and scaling by deltaTime keeps the speed
                // frame-rate independent; for example (0,0,90) turns a quarter turn per second
                // about z.
                target.eulerAngles += rotationForce * Time.deltaTime;

                yield return null;
            }
        }
    }
}
