/*
 * An empty view type that binds the base GUI view model.
 */
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    public class EmptyView : ViewUguiBase<ViewModelGuiBase>
    {
    }
}
