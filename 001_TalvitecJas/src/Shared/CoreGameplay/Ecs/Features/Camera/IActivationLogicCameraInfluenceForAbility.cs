/*
 * Camera influence tied to an ability slot, with a self-effect flag. It is entered with the
 * contexts and the ability's server and client entities.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera {
    public interface IActivationLogicCameraInfluenceForAbility {
        int AbilitySlot { get; }

        bool SelfEffect { get; }

        void Enter(Contexts contexts, ServerEntity serverAbility, ClientEntity clientAbility);
    }
}
