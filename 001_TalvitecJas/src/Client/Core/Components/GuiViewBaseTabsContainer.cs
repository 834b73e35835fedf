/*
 * Abstract view that mirrors the model's tab collection. On init it subscribes to the add-range,
 * add-item, clear and remove-item events and builds views for the tabs already present. Subclasses
 * create each tab view in AddTab. Removal looks up the view in Tabs by the tab model's ID value,
 * so it depends on AddTab storing views under that same key.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewBaseTabsContainer<TModel> : GuiViewComponentBase<TModel>
        where TModel : ComponentModelTabsContainer, new()
    {
        [SerializeField] protected Transform tabsPivot;
        [SerializeField] protected ViewFactoryForComponents factory;

        public readonly Dictionary<string, GUIViewTab> Tabs = new Dictionary<string, GUIViewTab>();
        protected SubscribeAggregator Subscriber { get; } = new SubscribeAggregator();

        protected abstract void AddTab(GUIModelTab tabViewModel);

        protected override void CustomInit()
        {
            base.CustomInit();
            Subscriber.ListenEvent(Model.Tabs.OnAddRange, HandleAddTabs);
            Subscriber.ListenEvent(Model.Tabs.OnAddItem, HandleTabAdd);
            Subscriber.ListenEvent(Model.Tabs.OnClear, HandleRemoveAllTabs);
            Subscriber.ListenEvent(Model.Tabs.OnRemoveItem, HandleRemoveItem);

            AddTabs(Model.Tabs);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Stops listening before removing every view through the factory and emptying the map.
            // Tab models are not touched.
            Subscriber.Unsubscribe();

            foreach (var tabController in Tabs)
            {
                factory.RemoveInnerView(tabController.Value);
            }

            Tabs.Clear();
        }
        private void HandleRemoveItem(object sender, GenericPairEventArgs<string, GUIModelTab> e)
        {
            RemoveTab(e.Value);
        }

        private void HandleRemoveAllTabs(object sender, GenericEventArg<IDictionary<string, GUIModelTab>> e)
        {
            // The clear event carries the dictionary of removed tabs, and each one's view is
            // removed in turn.
            foreach (var (_, tab) in e.Value)
            {
                RemoveTab(tab);
            }
        }

        private void HandleAddTabs(object sender, GenericEventArg<IDictionary<string, GUIModelTab>> e)
        {
            AddTabs(e.Value);
        }

        private void AddTabs(IDictionary<string, GUIModelTab> args)
        {
            foreach (var (_, tab) in args)
                AddTab(tab);
        }

        private void HandleTabAdd(object sender, GenericPairEventArgs<string, GUIModelTab> e)
        {
            AddTab(e.Value);
        }

        private void RemoveTab(GUIModelTab tabViewModel)
        {
            // Throws KeyNotFoundException if no view was stored under this ID.
            GUIViewTab viewBase = Tabs[tabViewModel.ID.Value];
            factory.RemoveInnerView(viewBase);
            Tabs.Remove(tabViewModel.ID.Value);
        }
    }
}
