/*
 * Manages tab controllers: it adds and removes tabs, tracks the selection and moves it forward or
 * back in insertion order. Each tab is recorded in four collections that must stay in step. Two
 * belong to the view model, the Tabs dictionary and TabsList; two live here, the controller
 * dictionary and list. AddTab and RemoveTab update all four. The selection lives in the view
 * model's SelectedTab. Clicks on any tab other than the selected one are forwarded through
 * OnTabClick, and selecting is left to listeners.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GUIControllerTabsContainer : GuiControllerShooterBase<GUIModelTabsContainer>
    {
        /// <summary>
        /// Returns the typed controller so the caller can configure it further.
        /// </summary>
        public TabController AddTab<TabController, TabModel>(string id) where TabController : GuiControllerTab<TabModel>, new()
            where TabModel : GUIModelTab, new()
        {
            TabController tab = CreateInnerController<TabController, TabModel>();
            tab.SetID(id);
            SubscribeAggregator.ListenEvent(tab.OnClick, HandleTabClick);
            ViewModel.Tabs.TabsList.Add(tab.ViewModel);
            // Ids must be unique, because a duplicate makes the dictionary Add calls throw.
            ViewModel.Tabs.Tabs.Add(id, tab.ViewModel);
            _tabControllers.Add(id, tab);
            _tabControllersList.Add(tab);
            return tab;
        }

        /// <summary>
        /// Id-to-controller lookup; the list beside it keeps insertion order, and Move uses that
        /// order for Next and Back.
        /// </summary>
        private readonly Dictionary<string, ITabController> _tabControllers = new Dictionary<string, ITabController>();
        private readonly List<ITabController> _tabControllersList = new List<ITabController>();

        public ITabController GetTab(string id)
        {
            return _tabControllers[id];
        }

        public bool ExistTab(string id)
        {
            return ViewModel.Tabs.Tabs.ContainsKey(id);
        }

        public void Next()
        {
            Move(1);
        }

        public void Back()
        {
            Move(-1);
        }

        /// <summary>
        /// Throws when nothing is selected, because SelectedTab.Value is null then.
        /// </summary>
        public string SelectedTabId => ViewModel.Tabs.SelectedTab.Value.ID.Value;

        public readonly GameEvent<TabEventArgs> OnTabClick = new GameEvent<TabEventArgs>();

        public void RemoveTab(string tabID)
        {
            // Throws for an unknown id.
            var tabController = _tabControllers[tabID];
            SubscribeAggregator.UnsubscribeEvent(tabController.OnClick, HandleTabClick);
            _tabControllers.Remove(tabID);
            _tabControllersList.Remove(tabController);
            ViewModel.Tabs.Tabs.Remove(tabID);
            ViewModel.Tabs.TabsList.Remove(tabController.TabModel);
            // If the removed tab was the selected one, the selection is cleared so it doesn't
            // point at a removed tab.
            if (ViewModel.Tabs.SelectedTab.Value != null && ViewModel.Tabs.SelectedTab.Value.ID.Value == tabID)
                ViewModel.Tabs.SelectedTab.Value = null;
        }

        public void RemoveAll()
        {
            // Copies the keys into a reused dictionary from Utils first, because RemoveTab changes
            // _tabControllers, and a collection can't be changed while it is enumerated.
            var clear = UI.GuiSystem.Utils.CachedStringObjectDictionary;
            clear.Clear();

            foreach (var item in _tabControllers)
                clear.Add(item.Key, null);

            foreach (var item in clear)
                RemoveTab(item.Key);
        }

        public void SelectTab(string tabID)
        {
            // Deselects the old controller before selecting the new one; choosing the tab that is
            // already selected deselects it and then reselects it.
            if (ViewModel.Tabs.SelectedTab.Value != null)
                _tabControllers[ViewModel.Tabs.SelectedTab.Value.ID.Value].ChangeSelected(false);
            var targetController = _tabControllers[tabID];
            targetController.ChangeSelected(true);
            ViewModel.Tabs.SelectedTab.Value = targetController.TabModel;
        }

        /// <summary>
        /// Unselected Tab and clear saved SelectedTab
        /// </summary>
        public void Unselect()
        {
            if (ViewModel.Tabs.SelectedTab.Value != null)
            {
                _tabControllers[ViewModel.Tabs.SelectedTab.Value.ID.Value].ChangeSelected(false);
                ViewModel.Tabs.SelectedTab.Value = null;
            }
        }

        private void Move(int steps)
        {
            // Does nothing when no tab is selected.
            if (ViewModel.Tabs.SelectedTab.Value != null)
            {
                var current = _tabControllers[ViewModel.Tabs.SelectedTab.Value.ID.Value];
                var index = _tabControllersList.IndexOf(current);
                index += steps;
                // Clamps at the ends instead of wrapping; e.g. with 3 tabs and the last one
                // selected, Next gives index 3, clamped to 2, which is the same tab, so nothing
                // changes.
                index = Mathf.Clamp(index, 0, _tabControllersList.Count - 1);
                current = _tabControllersList[index];
                if (current.TabModel.ID.Value != ViewModel.Tabs.SelectedTab.Value.ID.Value)
                    SelectTab(current.TabModel.ID.Value);
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Only the local controller collections are cleared here; the view model's tab
            // collections are left as they are.
            _tabControllers.Clear();
            _tabControllersList.Clear();
        }

        private void HandleTabClick(object sender, TabEventArgs args)
        {
            // A click on the already selected tab is dropped; while nothing is selected, every
            // click is forwarded.
            if (ViewModel.Tabs.SelectedTab.Value == null || args.Model.ID.Value != ViewModel.Tabs.SelectedTab.Value.ID.Value)
            {
                OnTabClick.Dispatch(sender, args);
            }
        }
    }
}
