/*
 * Resolves a tab's view by matching the tab model's position in TabsList to the same position in a
 * serialized view list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ViewPersistentIndexTabResolver : ViewPersistentTabResolver
    {
        [SerializeField] private List<GUIViewTab> tabs;
        
        public override TView GetView<TView>(GUIModelTab tabViewModel, ComponentModelTabsContainer modelTabsContainer)
        {
            // The two lists must be in the same order for the index to line up.
            var index = modelTabsContainer.TabsList.IndexOf(tabViewModel);
            return (TView) tabs[index];
        }
    }
}
