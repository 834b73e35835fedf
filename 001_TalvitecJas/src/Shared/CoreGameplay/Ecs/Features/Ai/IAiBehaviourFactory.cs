/*
 * Creates an AI controller by name for a client entity, and destroys a controller.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai {
    public interface IAiBehaviourFactory {
        IAiController CreateController(string aiName, ClientEntity entity);

        void DestroyController(IAiController controller);
    }
}
