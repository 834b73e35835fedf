/*
 * Abstract MonoBehaviour that maps a tab model to a view name.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class ViewTabResolver : MonoBehaviour
    {
        public abstract bool GetTabView(GUIModelTab modelTab, out string result);
    }
}
