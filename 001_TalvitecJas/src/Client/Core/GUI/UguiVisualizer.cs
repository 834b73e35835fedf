/*
 * Turns history model events into uGUI layout. A newly added dialog's view is parented under its
 * layer root, stretched to fill it and moved last among its siblings. After every add, remove or
 * clear, two shared overlays are repositioned next to a flagged dialog chosen by layer order, or
 * hidden when no dialog has the flag. The overlays are an input blocker and a fade background.
 * CustomInit and CustomUninit attach and detach the same handlers, so they must run as a pair.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.System.BaseView;
using Talvitec.Jas.Client.Core.GUI.System.GUIVisualiser;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.Core.GUI
{
    public class UguiVisualizer : AbstractGUIVisualiser
    {
        readonly UguiGameObjectReferences goRefs;
        
        public UguiVisualizer(UguiGameObjectReferences gameoObjectReference) : base(gameoObjectReference)
        {
            goRefs = GetGameObjectReference<UguiGameObjectReferences>();
        }

        protected override void CustomInit()
        {
            HistoryModel.OnAddHistory += HandleAddHistory;
            HistoryModel.OnRemoveHistory += HandleRemoveHistory;
            HistoryModel.OnUpdateHistory += HandleUpdateHistory;
            HistoryModel.OnAllHistoryClear += HandleAllHistoryClear;
        }

        /// <summary>
        /// With no entries left, both scans below find nothing, so both overlays end up hidden.
        /// </summary>
        void HandleAllHistoryClear()
        {
            UndateInputBlocker();
            UpdateFadeBackground();
        }

        void HandleUpdateHistory(DialogHistoryContainer history)
        {
          
        }

        void HandleRemoveHistory(DialogHistoryContainer history, int historyIndex)
        {
          
            UndateInputBlocker();
            UpdateFadeBackground();
        }

        void HandleAddHistory(DialogHistoryContainer history)
        {
            Transform parent = goRefs.GetRoot(history.ShowOptions.Layer);
            // A view whose transform is not a RectTransform is not reparented, but the overlays
            // below are still updated.
            RectTransform visual = history.View.WidgetComponent.transform as RectTransform;
            
            if (visual != null)
            {
                // Parenting keeps world position, but the assignments below reset position, scale,
                // rotation, anchors and offsets, so the view fills its layer root exactly wherever
                // it came from.
                visual.SetParent(parent, true);
                visual.localPosition        = Vector3.zero;
                visual.localScale           = Vector3.one;
                visual.localRotation        = Quaternion.identity;
                visual.anchorMin            = Vector2.zero;
                visual.anchorMax            = Vector2.one;
                visual.offsetMin            = Vector2.zero;
                visual.offsetMax            = Vector2.zero;
                // In uGUI, the last sibling draws over the earlier siblings under the same root.
                visual.SetAsLastSibling();
            }

            UndateInputBlocker();
            UpdateFadeBackground();
        }

        void UndateInputBlocker()
        {
            // ByPriority sorts layers by order, highest first, and the scan keeps overwriting its
            // pick. The last flagged entry found wins, which is the newest flagged entry in the
            // lowest-order layer that has one. Example: with layers of order 10 and 5, each
            // holding a blocking dialog, the dialog in the order-5 layer is chosen.
            goRefs.OrderSettings.Sort(ByPriority);
            DialogHistoryContainer lastTransitions = null;
            foreach (var os in goRefs.OrderSettings)
            {
                foreach (var history in HistoryModel.HistoryLayersMap[os.layer].History)
                {
                    if (history.ShowOptions.BlockOtherArea)
                    {
                        lastTransitions = history;
                    }
                }
            }

            if (lastTransitions != null)
            {
                // The blocker moves next to the chosen dialog's transform in sibling order; the
                // true argument picks the side.
                goRefs._inputBloker.transform.SetTransformAfterOrBefore(lastTransitions.View.WidgetComponent.transform,true);
            }

            // When no dialog asks for blocking, the blocker is deactivated.
            goRefs._inputBloker.gameObject.SetActive(lastTransitions != null);
        }
        
        void UpdateFadeBackground()
        {
            // Same selection as the input blocker, but driven by FadeBackground instead of
            // BlockOtherArea.
            goRefs.OrderSettings.Sort(ByPriority);
            DialogHistoryContainer lastTransitions = null;
            foreach (var os in goRefs.OrderSettings)
            {
                foreach (var history in HistoryModel.HistoryLayersMap[os.layer].History)
                {
                    if (history.ShowOptions.FadeBackground)
                    {
                        lastTransitions = history;
                    }
                }
            }

            if (lastTransitions != null)
            {
                goRefs._fadeBackgorund.transform.SetTransformAfterOrBefore(lastTransitions.View.WidgetComponent.transform,true);
            }

            goRefs._fadeBackgorund.gameObject.SetActive(lastTransitions != null);
        }

        int ByPriority(DrowOrderSettings s1, DrowOrderSettings s2)
        {
            // Comparing s2 to s1 reverses the usual order, which gives the descending sort.
            return s2.order.CompareTo(s1.order);
        }
        
        protected override void CustomUninit()
        {
            // If these detaches are skipped, the model keeps calling a visualiser that has been
            // uninitialised.
            HistoryModel.OnAddHistory -= HandleAddHistory;
            HistoryModel.OnRemoveHistory -= HandleRemoveHistory;
            HistoryModel.OnUpdateHistory -= HandleUpdateHistory;
            HistoryModel.OnAllHistoryClear -= HandleAllHistoryClear;
        }   
    }
}
