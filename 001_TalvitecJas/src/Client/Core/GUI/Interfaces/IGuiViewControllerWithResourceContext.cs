/*
 * Optional contract for controllers that accept a resource context string through
 * SetResourceContext.
 */
namespace Talvitec.Jas.Client.Core.GUI.Interfaces
{
    public interface IGuiViewControllerWithResourceContext
    {
        void SetResourceContext(string resourceContext);
    }
}
