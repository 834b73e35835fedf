/*
 * Supplies a tabs-container model for the GUI: the parameterless constructor creates a new
 * ComponentModelTabsContainer, while the other stores the container passed in, so the tabs live
 * wherever the caller keeps them.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.Core.Components {
    public class GUIModelTabsContainer : GuiModelShooterBase {
        public ComponentModelTabsContainer Tabs { get; }

        public GUIModelTabsContainer() {
            Tabs = new ComponentModelTabsContainer();
        }
        
        public GUIModelTabsContainer(ComponentModelTabsContainer componentContainer) {
            Tabs = componentContainer;
        }

    }
}
