/*
 * Raises the model's OnEvent in each frame where any of the configured keys went down. It polls
 * the keyboard from a loop registered with the process aggregator, which runs from CustomInit
 * until CustomUninit stops it.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentKeyPressed : GuiViewComponentBase<ModelComponentClicked>
    {
        [SerializeField]
        private KeyCode[] keys;

        private ICoroutineProcessor _process;

        protected override void CustomInit()
        {
            base.CustomInit();
            _process = ProcessAggregator.RegisterIEnumerateProcessor(DispatchEventsProcess());
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // _process is set only in CustomInit, so uninit must follow an init.
            _process.Stop();
        }

        private IEnumerator DispatchEventsProcess()
        {
            while (true)
            {
                var clicked = false;
                foreach(var key in keys)
                {
                    // All keys are checked and combined, so two keys pressed in the same frame
                    // still give a single dispatch.
                    clicked |= Input.GetKeyDown(key);
                }
                if (clicked)
                {
                    Model.OnEvent.Dispatch(this, GameEventArgs.Empty);
                }
                yield return null;
            }
        }
    }
}
