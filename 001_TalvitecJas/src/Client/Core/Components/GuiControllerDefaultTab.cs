/*
 * Binds the generic tab controller to the plain GUIModelTab model, adding nothing of its own.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiControllerDefaultTab : GuiControllerTab<GUIModelTab>
    {
        
    }
}
