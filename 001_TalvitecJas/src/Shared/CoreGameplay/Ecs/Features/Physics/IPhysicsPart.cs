/*
 * Stores a part's state for a root entity into a ref slot, and restores it from that state.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    public interface IPhysicsPart {
        void Store(ClientEntity root, ref IPhysicsPartState state);
        void Restore(ClientEntity root, IPhysicsPartState state);
    }
}
