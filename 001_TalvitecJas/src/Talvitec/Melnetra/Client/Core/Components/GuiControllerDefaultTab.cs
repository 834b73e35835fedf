using Talvitec.Melnetra.Client.Core.EventsSystem;
using Talvitec.Melnetra.Client.Core.EventsSystem.Args;
using Talvitec.Melnetra.Client.UI.GuiSystem;

namespace Talvitec.Melnetra.Client.Core.Components
{
    /// <summary>
    /// Tab controller over the plain GUIModelTab, for tabs that need no extra model data.
    /// </summary>
    public class GuiControllerDefaultTab : GuiControllerTab<GUIModelTab>
    {
        
    }
}
