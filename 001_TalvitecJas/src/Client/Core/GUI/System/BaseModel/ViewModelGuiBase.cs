/*
 * Empty base type that the view and controller generic constraints require for their models.
 */
namespace Talvitec.Jas.Client.Core.GUI.System.BaseModel
{
    public class ViewModelGuiBase
    {
        
    }
}
