/*
 * Sets a bool model value to true lifeTime seconds after init, by running a wait coroutine through
 * the process aggregator.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentGameMessage : GuiViewComponentBase<ModelComponentBool>
    {
        [SerializeField]
        private float lifeTime = 5f;

        /// <summary>
        /// This wait object is reused across inits, and its Seconds are reset from lifeTime at each
        /// CustomInit.
        /// </summary>
        private readonly CoroutineSystemWaitForSeconds _timer = new CoroutineSystemWaitForSeconds(0);

        protected override void CustomInit()
        {
            base.CustomInit();
            _timer.Seconds = lifeTime;
            ProcessAggregator.RegisterIEnumerateProcessor(Timer());
        }

        private IEnumerator Timer()
        {
            yield return _timer;
            Model.Value.Value = true;
        }
    }
}
