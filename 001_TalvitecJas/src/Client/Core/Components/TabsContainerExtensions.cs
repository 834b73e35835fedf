/*
 * Shortcut that adds a tab with the default tab controller and a plain GUIModelTab model through
 * AddTab.
 */
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public static class TabsContainerExtensions
    {
        public static GuiControllerDefaultTab AddDefaultTab(this GUIControllerTabsContainer container, string id)
        {
            return container.AddTab<GuiControllerDefaultTab, GUIModelTab>(id);
        }
    }
}
