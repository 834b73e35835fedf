/*
 * Tab model that holds the tabs twice, as an id-keyed notifying dictionary and an ordered list,
 * plus the selected tab as a notifying property. All three are created in the constructor and are
 * get-only.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ComponentModelTabsContainer : ModelComponentBase
    {
        public ComponentModelTabsContainer()
        {
            Tabs = new ExtendedTypes.NotifierDictionary<string, GUIModelTab>();
            SelectedTab = new ExtendedTypes.NotifierProperty<GUIModelTab>();
            TabsList = new List<GUIModelTab>();
        }

        public ExtendedTypes.NotifierDictionary<string, GUIModelTab> Tabs { get; }
        public List<GUIModelTab> TabsList { get; }
        public ExtendedTypes.NotifierProperty<GUIModelTab> SelectedTab { get; }
    }
}
