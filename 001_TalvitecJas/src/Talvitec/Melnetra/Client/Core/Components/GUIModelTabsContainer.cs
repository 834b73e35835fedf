using Talvitec.Melnetra.Client.Core.EventsSystem;
using Talvitec.Melnetra.Client.Core.EventsSystem.Args;
using Talvitec.Melnetra.Client.Core.ExtendedTypes;
using Talvitec.Melnetra.Client.UI.GuiSystem;

namespace Talvitec.Melnetra.Client.Core.Components {
    public class GUIModelTabsContainer : GuiModelShooterBase {
        public ComponentModelTabsContainer Tabs { get; }

        public GUIModelTabsContainer() {
            Tabs = new ComponentModelTabsContainer();
        }
        
        /// <summary>
        /// Shares an existing tab container instead of creating one, so both holders see the same
        /// tabs.
        /// </summary>
        public GUIModelTabsContainer(ComponentModelTabsContainer componentContainer) {
            Tabs = componentContainer;
        }

    }
}
