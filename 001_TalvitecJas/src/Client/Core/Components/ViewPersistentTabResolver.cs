/*
 * Abstract MonoBehaviour that returns an existing view for a tab model, given its tabs container.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class ViewPersistentTabResolver : MonoBehaviour
    {
        public abstract TView GetView<TView>(GUIModelTab tabViewModel, ComponentModelTabsContainer modelTabsContainer) where TView : GUIViewTab;
    }
}
