/*
 * Advances a physics-driven animation by a delta time.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    public interface IPhysicsAnimation {

        void UpdatePhysicsAnimation(float deltaTime);

    }
}
