/*
 * Resolves a tab's view name by asking each resolver in list order and taking the first success;
 * if none succeeds, it returns false with an empty string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class CascadeTabResolver : ViewTabResolver
    {
        [SerializeField] private List<ViewTabResolver> cascade = null;

        public override bool GetTabView(GUIModelTab modelTab, out string result)
        {
            foreach (var resolver in cascade)
            {
                if (resolver.GetTabView(modelTab, out string tabView))
                {
                    result = tabView;
                    return true;
                }
            }
            result = string.Empty;
            return false;
        }
    }
}
