/*
 * Tab resolver that ignores the tab model and always returns true with one serialized view name.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class SimpleViewTabResolver : ViewTabResolver
    {
        /// <summary>
        /// Data saved under the field name _tabViewName still loads into this field.
        /// </summary>
        [FormerlySerializedAs("_tabViewName")] [SerializeField] private string tabViewName;

        public override bool GetTabView(GUIModelTab modelTab, out string result)
        {
            result = tabViewName;
            return true;
        }
    }
}
