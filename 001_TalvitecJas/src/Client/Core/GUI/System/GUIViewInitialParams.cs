/*
 * Empty abstract base for extra data passed to a view at creation.
 */
namespace Talvitec.Jas.Client.Core.GUI.System
{
    public abstract class GUIViewInitialParams
    {
     
    }
}
