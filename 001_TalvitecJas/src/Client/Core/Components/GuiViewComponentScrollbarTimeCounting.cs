/*
 * Each frame, sets a scrollbar's size to how far Time.realtimeSinceStartup has moved from the
 * model's Value1 toward Value2. This makes it a fill-up bar, or an emptying bar when invers is
 * set. The coroutine runs from init until uninit stops it.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentScrollbarTimeCounting : GuiViewComponentBase<ModelComponentDoubleFloat>
    {
        [FormerlySerializedAs("_scrollbar")] [SerializeField] private Scrollbar scrollbar;
        [FormerlySerializedAs("_invers")] [SerializeField] private bool invers;

        private ICoroutineProcessor _process;

        private IEnumerator Process()
        {
            while (true)
            {
                if (invers)
                {
                    // Example: Value1 10, Value2 20 and current time 15 give 0.5 either way.
                    // Before Value1 the size is 0, or 1 when inverted; after Value2 it is 1, or 0
                    // when inverted.
                    scrollbar.size = 1f - Mathf.Clamp01(Mathf.InverseLerp(Model.Value1.Value, Model.Value2.Value, Time.realtimeSinceStartup));
                }
                else
                {
                    scrollbar.size = Mathf.Clamp01(Mathf.InverseLerp(Model.Value1.Value, Model.Value2.Value, Time.realtimeSinceStartup));
                }

                yield return null;
            }
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            // The handle is kept so uninit can stop this coroutine.
            _process = ProcessAggregator.RegisterIEnumerateProcessor(Process());
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _process.Stop();
            _process = null;
        }
    }
}
