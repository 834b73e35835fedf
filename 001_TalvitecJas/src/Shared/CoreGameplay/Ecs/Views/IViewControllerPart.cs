namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A component on a view's game object that joins the view's entity: the view service embeds
    /// each enabled part when the view is created and detaches it when the view goes.
    /// </summary>
    public interface IViewControllerPart
    {
        void EmbedToEntity(Contexts contexts, ClientEntity entity);
        void DetachFromEntity(ClientEntity entity);
    }
}
