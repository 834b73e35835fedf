/*
 * Creates each tab view at runtime. The tab resolver maps the tab model to a view name, and the
 * factory instantiates that view under tabsPivot, bound to the model. The new view is stored in
 * Tabs under the tab's ID.
 */
using System;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewDynamicSizeTabsContainer : GuiViewBaseTabsContainer<ComponentModelTabsContainer>
    {
        [SerializeField] private ViewTabResolver viewTabResolver;

        protected override void AddTab(GUIModelTab tabViewModel)
        {
            GUIViewTab guiViewTab = factory.CreateInnerView<GUIViewTab, GUIModelTab>(
                GetTabViewDescription(tabViewModel),
                tabViewModel,
                tabsPivot);
            Tabs.Add(tabViewModel.ID.Value, guiViewTab);
        }

        private ViewDescription GetTabViewDescription(GUIModelTab modelTab)
        {
            // A tab whose view cannot be resolved throws instead of falling back to a default
            // view.
            if (!viewTabResolver.GetTabView(modelTab, out var tabName))
            {
                throw new Exception($"{this}.{gameObject} Can't resolve tabView");
            }

            return ViewDescription.Create(tabName);
        }
    }
}
