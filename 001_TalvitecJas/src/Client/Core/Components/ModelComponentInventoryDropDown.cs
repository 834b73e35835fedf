/*
 * Model for an inventory drop-down: a container of tab models plus an observable property holding
 * the main tab.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentInventoryDropDown : ModelComponentBase
    {
        public ComponentModelTabsContainer TabsModels { get; } = new ComponentModelTabsContainer();
        public NotifierProperty<GUIModelTab> MainTab { get; } = new NotifierProperty<GUIModelTab>();
    }
}
