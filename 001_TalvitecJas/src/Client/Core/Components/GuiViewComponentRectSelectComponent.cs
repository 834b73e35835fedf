/*
 * Keeps a tiled rect view cut to the bounds of a RectTransform that is looked up by key in the
 * model's reference dictionary. When the key is present at init, or is added or changed later, a
 * per-frame routine starts calling CutByRect with that transform. Starting a routine always stops
 * the previous one, and CustomUninit stops the last.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.Kit;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentRectSelectComponent : GuiViewComponentBase<ModelComponentReferences>
    {
        [SerializeField]
        private CutTiledRectView tiledRectView;
        [SerializeField]
        private string idReference;
        
        /// <summary>
        /// Holds at most one sync routine; StartSyncProcess relies on it to replace routines rather
        /// than stack them.
        /// </summary>
        private ICoroutineProcessor _coroutineProcessor;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.References.OnAddItem.AddSubscription(HandleAdd);
            Model.References.OnElementChange.AddSubscription(HandleChange);
            // Covers a reference that was registered before this view initialized, since no add
            // event will arrive for it.
            if (Model.References.ContainsKey(idReference))
            {
                StartSyncProcess(Model.References[idReference]);
            }
        }

        /// <summary>
        /// The target is captured when the routine starts and is replaced only when a handler
        /// restarts it. The key check pauses cutting while the entry is absent without ending the
        /// routine, and a destroyed target compares equal to null and is skipped.
        /// </summary>
        private IEnumerator SyncProcess(RectTransform target)
        {
            while (true)
            {
                if (target != null && Model.References.ContainsKey(idReference))
                {
                    tiledRectView.CutByRect(target);
                }
                yield return null;
            }
        }

        private void StartSyncProcess(RectTransform target)
        {
            // Stopping first keeps two routines from cutting the same view against different
            // targets.
            StopExecuteProcess();
            _coroutineProcessor = ProcessAggregator.RegisterIEnumerateProcessor(SyncProcess(target));
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.References.OnAddItem.RemoveSubscription(HandleAdd);
            Model.References.OnElementChange.RemoveSubscription(HandleChange);
            StopExecuteProcess();
        }

        private void StopExecuteProcess()
        {
            if (_coroutineProcessor != null)
            {
                _coroutineProcessor.Stop();
                _coroutineProcessor = null;
            }
        }

        /// <summary>
        /// Other keys are ignored; a new value under idReference restarts syncing with the new
        /// transform.
        /// </summary>
        private void HandleChange(object sender, GenericPairEventArgs<string, RectTransform> args)
        {
            if (args.Key == idReference)
            {
                StartSyncProcess(args.Value);
            }
        }

        private void HandleAdd(object sender, GenericPairEventArgs<string, RectTransform> args)
        {
            if (args.Key == idReference)
            {
                StartSyncProcess(args.Value);
            }
        }
    }
}
