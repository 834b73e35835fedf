/*
 * Binds tabs to views that already exist. The persistent resolver picks the view instance for each
 * tab model within this container's model, and the factory attaches the tab model to it.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewPersistentSizeTabsContainer : GuiViewBaseTabsContainer<ComponentModelTabsContainer>
    {
        [SerializeField] private ViewPersistentTabResolver persistentTabResolver;

        protected override void AddTab(GUIModelTab tabViewModel)
        {
            GUIViewTab guiViewTab = persistentTabResolver.GetView<GUIViewTab>(tabViewModel,  Model);
            factory.AddInnerView(guiViewTab, tabViewModel);
        }
    }
}
