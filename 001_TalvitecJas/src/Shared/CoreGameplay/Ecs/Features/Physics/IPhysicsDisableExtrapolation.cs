namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    /// <summary>
    /// Marks physics views that follow the server states only and are never extrapolated.
    /// </summary>
    public interface IPhysicsDisableExtrapolation
    {
    }
}
