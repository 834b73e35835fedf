/*
 * Resolves a tab's view name by scanning the configured list for the first entry whose id equals
 * the tab model's ID.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class IdMatchedTabResolver : ViewTabResolver
    {
        [SerializeField] private List<Config> resolveScheme;

        public override bool GetTabView(GUIModelTab modelTab, out string result)
        {
            foreach (var item in resolveScheme)
            {
                if (item.id == modelTab.ID.Value)
                {
                    result = item.viewName;
                    return true;
                }
            }

            // With no match, it returns false and an empty name; GuiViewDynamicSizeTabsContainer
            // turns that result into an exception.
            result = string.Empty;
            return false;
        }

        [System.Serializable]
        private class Config
        {
            public string id;
            public string viewName;
        }
    }
}
