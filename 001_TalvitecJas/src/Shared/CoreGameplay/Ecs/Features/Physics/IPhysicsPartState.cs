namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    /// <summary>
    /// What a physics part stores of itself before a rollback and restores after it. Each part
    /// defines its own state class.
    /// </summary>
    public interface IPhysicsPartState {
    }
}
