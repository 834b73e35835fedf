/*
 * An empty view model type for shooter GUI views.
 */
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    public class GuiModelShooterBase : ViewModelGuiBase
    {
    }
}
