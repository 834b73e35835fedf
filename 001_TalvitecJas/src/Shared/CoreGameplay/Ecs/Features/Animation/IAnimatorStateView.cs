/*
 * Sets an animator state by hash with time since start, or checks whether it is in one.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation {
    public interface IAnimatorStateView {
        void SetState(int stateHash, float timeSinceStart);
        bool IsInState(int stateHash);
    }
}
