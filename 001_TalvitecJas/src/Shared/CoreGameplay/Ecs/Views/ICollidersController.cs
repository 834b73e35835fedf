namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A view whose colliders can be switched off, as when its character dies.
    /// </summary>
    public interface ICollidersController
    {
        void DisableColliders();
    }
}
