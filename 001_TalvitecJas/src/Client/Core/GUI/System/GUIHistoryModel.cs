/*
 * Keeps the open dialogs in two views at once: one list in opening order across all layers, and
 * one list for each UI layer, with a list for every value of the layer enum. Add, remove and clear
 * change both views together and only then raise their event, so listeners such as the visualiser
 * read lists that are already updated. Update changes nothing and raises its event only for an
 * entry that is still in the overall list.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public class GUIHistoryModel
    {
        public event Action OnAllHistoryClear;
        public event Action<DialogHistoryContainer> OnAddHistory;

        /// <summary>
        /// The int is the entry's position in the overall list before removal, or 0 when the entry
        /// was not found.
        /// </summary>
        public event Action<DialogHistoryContainer, int> OnRemoveHistory;

        public event Action<DialogHistoryContainer> OnUpdateHistory;

        public readonly ControllersHistory AllControllersHistory;
        public readonly Dictionary<UILayers, ControllersHistory> HistoryLayersMap;

        public GUIHistoryModel()
        {
            AllControllersHistory = new ControllersHistory();
            HistoryLayersMap = new Dictionary<UILayers, ControllersHistory>();
            // Every layer gets its own list up front, so the per-layer lookups in AddHistory and
            // RemoveHistory find a key for any value this enum helper yields.
            foreach (UILayers layer in Talvitec.Jas.Client.UI.GuiSystem.Utils.GetEnums<UILayers>())
            {
                HistoryLayersMap.Add(layer, new ControllersHistory());
            }
        }

        public void ClearAllHistory()
        {
            AllControllersHistory.History.Clear();
            foreach (var historyLayersMap in HistoryLayersMap)
            {
                historyLayersMap.Value.History.Clear();
            }
            
            OnAllHistoryClear?.Invoke();
        }
        
        public void UpdateHistory(DialogHistoryContainer history)
        {
            if (AllControllersHistory.History.Contains(history))
            {
                OnUpdateHistory?.Invoke(history);
            }
        }

        public void AddHistory(DialogHistoryContainer history)
        {
            AllControllersHistory.History.AddLast(history);
            // The entry goes under the layer from its own options, and RemoveHistory reads the
            // same property to find it again.
            HistoryLayersMap[history.ShowOptions.Layer].History.AddLast(history);
            OnAddHistory?.Invoke(history);
        }

        public void RemoveHistory(DialogHistoryContainer history)
        {
            int indexHistory = 0;
            bool isFind = false;
            foreach (DialogHistoryContainer e in AllControllersHistory.History)
            {
                if (e == history)
                {
                    isFind = true;
                    break;
                }

                indexHistory++;
            }

            // Example: with entries A, B, C, removing C reports 2 and removing A reports 0. An
            // entry that is not present also reports 0, so 0 alone does not prove the entry was
            // first.
            indexHistory = isFind ? indexHistory : 0;

            AllControllersHistory.History.Remove(history);
            HistoryLayersMap[history.ShowOptions.Layer].History.Remove(history);
            OnRemoveHistory?.Invoke(history, indexHistory);
        }
    }
}
